/*
 * Animator state behaviour that unlocks an achievement through SteamController each time its state
 * is entered.
 */
using UnityEngine;

public class AnimatorAchievement : StateMachineBehaviour
{
    public string AchievementId;
    public string[] OverriddenIds;
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // When overrides exist they are indexed by the current difficulty mode, so the array needs
        // one id for each mode in use.
        if (OverriddenIds == null || OverriddenIds.Length == 0) SteamController.UnlockAchievement(AchievementId);
        else SteamController.UnlockAchievement(OverriddenIds[BalanceSingleton<GameSettings>.instance.CURRENT_MODE]);
    }
}
