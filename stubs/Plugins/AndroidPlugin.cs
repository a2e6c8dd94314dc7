// Stand-in for the maker's Android plugin (game services, in-app billing callbacks, local
// notifications, store check). A plain stand-in: no real service; each call does its part in
// memory and prints one line saying what the device or service would do.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugin
{
    /// <summary>
    /// Receives the plugin's callbacks; the scene's handler (MyEventHandler) overrides them. The
    /// stand-ins deliver to the last handler that woke up.
    /// </summary>
    public class EventHandler : MonoBehaviour
    {
        static EventHandler current;

        /// <summary>The scene's handler, or null when there is none (or it was destroyed).</summary>
        internal static EventHandler Current
        {
            get { return current != null ? current : null; }
        }

        void Awake()
        {
            current = this;
        }

        public virtual void GameServices_onSignInSucceeded()
        {
        }

        public virtual void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
        {
        }

        public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
        {
        }

        public virtual void GameServices_onAchievementsLoaded(int statusCode, List<GameServices.Achievements.Achievement> data)
        {
        }

        public virtual void Inapp_onPurchaseDetails(List<Inapp.PurchaseDetails> data)
        {
        }

        public virtual void Inapp_onPurchase(Inapp.PurchaseDetails data)
        {
        }

        public virtual void Mmusia_AppOfTheDayReady(string key)
        {
        }
    }

    /// <summary>
    /// The game-services account: sign-in, cloud state, achievements and best scores, all kept in
    /// memory.
    /// </summary>
    public static class GameServices
    {
        const int StatusOk = 0;

        static bool signedIn;

        /// <summary>Best score per leaderboard index, as the service keeps it.</summary>
        public static readonly Dictionary<int, int> bestScores = new Dictionary<int, int>();

        /// <summary>Signs out and forgets the kept state and achievements, for a fresh start in
        /// tests (PluginScript registers the achievements again in its Awake).</summary>
        public static void Reset()
        {
            signedIn = false;
            bestScores.Clear();
            AppState.stored.Clear();
            Achievements.kept.Clear();
        }

        public static bool isSignedIn()
        {
            return signedIn;
        }

        internal static void SignIn()
        {
            signedIn = true;
            System.Console.WriteLine("[game services] signed in");
            if (EventHandler.Current != null)
                EventHandler.Current.GameServices_onSignInSucceeded();
        }

        internal static void SignOut()
        {
            signedIn = false;
            System.Console.WriteLine("[game services] signed out");
        }

        internal static void SubmitScore(int leaderboard, int score)
        {
            if (!signedIn)
            {
                System.Console.WriteLine("[game services] not signed in: score " + score + " for leaderboard " + leaderboard + " not sent");
                return;
            }
            int best;
            if (!bestScores.TryGetValue(leaderboard, out best) || score > best)
                bestScores[leaderboard] = score;
            System.Console.WriteLine("[game services] score " + score + " sent to leaderboard " + leaderboard + " (best " + bestScores[leaderboard] + ")");
        }

        internal static void Unlock(string id)
        {
            Achievements.Achievement a = Achievements.Find(id);
            if (!signedIn || a == null)
            {
                System.Console.WriteLine("[game services] " + (signedIn ? "unknown achievement " : "not signed in: achievement ") + id + " not unlocked");
                return;
            }
            a.currentSteps = a.totalSteps;
            System.Console.WriteLine("[game services] achievement " + id + " unlocked");
        }

        internal static void Increment(string id, int steps)
        {
            Achievements.Achievement a = Achievements.Find(id);
            if (!signedIn || a == null)
            {
                System.Console.WriteLine("[game services] " + (signedIn ? "unknown achievement " : "not signed in: achievement ") + id + " not incremented");
                return;
            }
            a.currentSteps = System.Math.Min(a.currentSteps + System.Math.Max(steps, 0), a.totalSteps);
            System.Console.WriteLine("[game services] achievement " + id + " +" + steps + " steps (" + a.currentSteps + "/" + a.totalSteps + ")");
        }

        internal static void ShowLeaderboards()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<int, int> pair in bestScores)
                parts.Add(pair.Key + ": " + pair.Value);
            System.Console.WriteLine("[game services] would show the leaderboards; best scores: " + (parts.Count == 0 ? "none" : string.Join(", ", parts)));
        }

        internal static void ShowAchievements()
        {
            List<string> parts = new List<string>();
            foreach (Achievements.Achievement a in Achievements.kept)
                if (a.currentSteps > 0)
                    parts.Add(a.id + " " + a.currentSteps + "/" + a.totalSteps);
            System.Console.WriteLine("[game services] would show the achievements; progress: " + (parts.Count == 0 ? "none" : string.Join(", ", parts)));
        }

        /// <summary>Saved game data in the cloud, by key.</summary>
        public static class AppState
        {
            internal static readonly Dictionary<int, byte[]> stored = new Dictionary<int, byte[]>();

            public static void updateImmediate(int key, byte[] data)
            {
                stored[key] = (byte[])data.Clone();
                System.Console.WriteLine("[game services] cloud state " + key + " saved (" + data.Length + " bytes)");
            }

            public static void load(int key)
            {
                byte[] data;
                if (!stored.TryGetValue(key, out data))
                {
                    System.Console.WriteLine("[game services] cloud state " + key + ": nothing stored");
                    return;
                }
                System.Console.WriteLine("[game services] cloud state " + key + " loaded (" + data.Length + " bytes)");
                if (EventHandler.Current != null)
                    EventHandler.Current.GameServices_onStateLoaded(StatusOk, key, (byte[])data.Clone());
            }
        }

        public static class Achievements
        {
            /// <summary>The registered achievements with their progress (a standard achievement
            /// has one step: unlocked when currentSteps reaches totalSteps).</summary>
            public static readonly List<Achievement> kept = new List<Achievement>();

            public class Achievement
            {
                public enum Type
                {
                    STANDARD,
                    INCREMENTAL
                }

                public string id;
                public Type type;
                public int currentSteps;
                public int totalSteps;
            }

            internal static Achievement Find(string id)
            {
                return kept.Find(a => a.id == id);
            }

            /// <summary>Adds an achievement the game defines; one already kept keeps its
            /// progress.</summary>
            internal static void Register(string id, bool incremental, int totalSteps)
            {
                if (Find(id) != null)
                    return;
                Achievement a = new Achievement();
                a.id = id;
                a.type = incremental ? Achievement.Type.INCREMENTAL : Achievement.Type.STANDARD;
                a.totalSteps = incremental ? totalSteps : 1;
                kept.Add(a);
            }

            /// <summary>Hands copies of every achievement to the handler; signed out, the
            /// service answers nothing.</summary>
            public static void load()
            {
                if (!signedIn)
                {
                    System.Console.WriteLine("[game services] not signed in: achievements not loaded");
                    return;
                }
                List<Achievement> data = new List<Achievement>();
                foreach (Achievement a in kept)
                {
                    Achievement copy = new Achievement();
                    copy.id = a.id;
                    copy.type = a.type;
                    copy.currentSteps = a.currentSteps;
                    copy.totalSteps = a.totalSteps;
                    data.Add(copy);
                }
                System.Console.WriteLine("[game services] " + data.Count + " achievements loaded");
                if (EventHandler.Current != null)
                    EventHandler.Current.GameServices_onAchievementsLoaded(StatusOk, data);
            }
        }
    }

    public static class Inapp
    {
        public class PurchaseDetails
        {
            public string productId;

            /// <summary>"0": paid; anything else: not paid.</summary>
            public string purchaseState;
        }
    }

    /// <summary>Local notifications the device would show later.</summary>
    public static class Alerts
    {
        public class Alert
        {
            public long timeMillis;
            public string title;
            public string message;
            public string icon;
        }

        /// <summary>The notifications scheduled now, in the order they were added.</summary>
        public static readonly List<Alert> scheduled = new List<Alert>();

        public static void clear()
        {
            scheduled.Clear();
            System.Console.WriteLine("[notifications] scheduled notifications cleared");
        }

        public static void add(long timeMillis, string title, string message, string icon)
        {
            Alert alert = new Alert();
            alert.timeMillis = timeMillis;
            alert.title = title;
            alert.message = message;
            alert.icon = icon;
            scheduled.Add(alert);
            System.Console.WriteLine("[notifications] would show \"" + message + "\" at " + System.DateTimeOffset.FromUnixTimeMilliseconds(timeMillis).ToString("u"));
        }

        /// <summary>The clock's time in Unix milliseconds.</summary>
        public static long currentTimeMillis()
        {
            return System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }

    public static class Core
    {
        public static bool IsAmazon()
        {
            return AppConfig.Platform == AppConfig.PlatformEnum.AndroidAmazon;
        }
    }
}
