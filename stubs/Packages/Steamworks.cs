// Stands in for the Steamworks.NET package (Steamworks.SteamUserStats) and its SteamManager
// component: Steam counts as initialized, and the achievements set are kept in memory.
// Host-only: SteamUserStats.UnlockedAchievements and StoredCount to read what was set.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly HashSet<string> unlocked = new HashSet<string>();
        static bool hooked;

        // Host-only.
        public static IReadOnlyCollection<string> UnlockedAchievements => unlocked;
        public static int StoredCount { get; private set; }

        static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.Resetting += OnReset;
        }

        static void OnReset()
        {
            unlocked.Clear();
            StoredCount = 0;
            hooked = false;
            Engine.Resetting -= OnReset;
        }

        public static bool SetAchievement(string pchName)
        {
            Hook();
            unlocked.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            Hook();
            StoredCount++;
            return true;
        }
    }
}

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => true;
}
