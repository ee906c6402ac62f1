/*
 * Unlocks a platform achievement by id and stores the stats at once.
 */
using Steamworks;

public static class SteamController
{
    public static void UnlockAchievement(string id)
    {
        SteamUserStats.SetAchievement(id);
        SteamUserStats.StoreStats();
    }
}
