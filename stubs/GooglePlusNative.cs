// Stand-in for the Java class jp.brarovik.services.social.GooglePlusNative: Google sign-in and achievements on a device with one account.
using System.Collections.Generic;
using com.unity3d.player;

namespace jp.brarovik.services.social
{
    /// <summary>
    /// Always signs in at once with one fixed account and reports success as "1" to
    /// GameCenterReceiver; unlocked achievement ids are kept in memory, each once, and are only
    /// printed when shown.
    /// </summary>
    public static class GooglePlusNative
    {
        private const string AccountName = "player@example.com";
        private const string AccountType = "com.google";
        private static bool signedIn;
        private static readonly List<string> unlocked = new List<string>();

        public static void login()
        {
            signedIn = true;
            System.Console.WriteLine("Google+ signed in as " + AccountName);
            UnityPlayer.UnitySendMessage("GameCenterReceiver", "onAuthenticateFinishedWithResult", "1");
        }

        public static void logout()
        {
            signedIn = false;
            System.Console.WriteLine("Google+ signed out");
        }

        public static bool isSignedIn()
        {
            return signedIn;
        }

        public static string getGoogleAccounts()
        {
            return "[{\"name\":\"" + AccountName + "\",\"type\":\"" + AccountType + "\"}]";
        }

        public static void unlockAchievement(string id)
        {
            Unlock(id);
        }

        public static void unlockAchievementImmediate(string id)
        {
            Unlock(id);
            UnityPlayer.UnitySendMessage("GameCenterReceiver", "OnAchievementUpdated", "{\"id\":\"" + id + "\",\"unlocked\":true}");
        }

        public static void showAchievements()
        {
            System.Console.WriteLine("achievements unlocked: " + (unlocked.Count == 0 ? "none" : string.Join(", ", unlocked)));
        }

        private static void Unlock(string id)
        {
            if (!unlocked.Contains(id)) unlocked.Add(id);
            System.Console.WriteLine("achievement unlocked " + id);
        }
    }
}
