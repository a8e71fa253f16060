/*
 * Unlocks Steam achievements by name and records each unlock in SteamAchievements.json, so
 * repeated calls do not reach Steam again. The strings are the achievement identifiers that
 * callers pass in.
 */
using Steamworks;
using UnityEngine;

namespace Game
{
    public class SteamAchievementsManager
    {
        public static string ACH_BusinessStarted = "BusinessStarted";
        public static string ACH_Products = "Products";
        public static string ACH_Cleaner = "Cleaner";
        public static string ACH_Money = "Money";
        public static string ACH_BigMoney = "BigMoney";
        public static string ACH_BestShop = "BestShop";
        public static string ACH_PopularPlace = "PopularPlace";
        public static string ACH_Taxes = "Taxes";
        public static string ACH_MorePlace = "MorePlace";
        public static string ACH_Employee = "Employee";
        public static string ACH_CCTV = "CCTV";
        public static string ACH_Magic = "Magic";
        public static string ACH_NoRubbish = "NoRubbish";

        public static void GetAchievement(string achievementName)
        {
            // Without Steam, nothing is unlocked or recorded, so later calls try again.
            if (!SteamManager.Initialized) return;

            // A local record makes every later call return here. GameManager's per-step money
            // checks rely on this.
            if (ES3.KeyExists(achievementName, "SteamAchievements.json")) return;

            
            // Sets the achievement, then pushes it to Steam, then records it locally.
            SteamUserStats.SetAchievement(achievementName);
            SteamUserStats.StoreStats();

            ES3.Save(achievementName, true, "SteamAchievements.json");

            Debug.Log(DebugColorizer.LogHeader("SteamManager", true, DebugColorizer.SYSTEM_COLOR) + ": " + achievementName + " unlocked!");
        }
    }
}
