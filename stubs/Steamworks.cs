// Stand-in for the Steam platform's achievement service: it keeps the unlocked ids in memory and
// logs each one when the stats are stored. It talks to no platform.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly HashSet<string> m_Pending = new HashSet<string>();
        private static readonly HashSet<string> m_Stored = new HashSet<string>();

        public static bool SetAchievement(string name)
        {
            return m_Pending.Add(name);
        }

        public static bool StoreStats()
        {
            foreach (var name in m_Pending)
            {
                if (m_Stored.Add(name))
                {
                    Debug.Log("Achievement unlocked: " + name);
                }
            }
            m_Pending.Clear();
            return true;
        }

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = m_Stored.Contains(name);
            return true;
        }
    }
}
