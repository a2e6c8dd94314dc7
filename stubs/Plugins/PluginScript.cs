// Stand-in for the maker's plugin front (ads, analytics, rating prompt, sign-in, scores,
// achievements, billing, share). A plain stand-in: no real service; each call does its part in
// memory and prints one line saying what the device or service would do.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PluginScript : MonoBehaviour
{
    public class InAppProduct
    {
        public string identifier;

        public InAppProduct(string identifier)
        {
            this.identifier = identifier;
        }
    }

    public class AchievementInfo
    {
        public string idAndroid;
        public bool incremental;
        public int totalSteps;

        public AchievementInfo(string idAndroid, bool incremental, int totalSteps)
        {
            this.idAndroid = idAndroid;
            this.incremental = incremental;
            this.totalSteps = totalSteps;
        }
    }

    public static PluginScript Instance;

    /// <summary>For tests only: the billing stand-in answers paid ("0") instead of unpaid.</summary>
    public static bool answerPaid;

    // The three coin packs, in the order MyEventHandler and ManagerVars.OnInApp read them.
    public List<InAppProduct> listInApp = new List<InAppProduct>
    {
        new InAppProduct("com.renrivan.game.LostWords.3000coins"),
        new InAppProduct("com.renrivan.game.LostWords.10000coins"),
        new InAppProduct("com.renrivan.game.LostWords.50000coins")
    };

    // The 35 achievements by the index the scripts submit. Incremental: 0-5 words found,
    // 12-15 bubbles popped, 17 bubbles saved, 19-20 bonuses bought, 26-30 uses of each bonus
    // (IncrementalPusher, Values.update*); the others are unlocked at once (GameCamera, Values,
    // InGameGUIButton). The scripts give no step totals: these are example values.
    public List<AchievementInfo> listAchievements = MakeAchievements();

    public string newsletterURl = "https://example.com/newsletter";
    public string googlshare = "https://example.com/share";
    public string minipage = "https://example.com/game";

    static List<AchievementInfo> MakeAchievements()
    {
        Dictionary<int, int> totals = new Dictionary<int, int>
        {
            { 0, 10 }, { 1, 50 }, { 2, 100 }, { 3, 250 }, { 4, 500 }, { 5, 1000 },
            { 12, 10 }, { 13, 50 }, { 14, 100 }, { 15, 500 },
            { 17, 10 },
            { 19, 10 }, { 20, 50 },
            { 26, 25 }, { 27, 25 }, { 28, 25 }, { 29, 25 }, { 30, 25 }
        };
        List<AchievementInfo> list = new List<AchievementInfo>();
        for (int i = 0; i < 35; i++)
        {
            int total;
            bool incremental = totals.TryGetValue(i, out total);
            list.Add(new AchievementInfo("achievement_" + i, incremental, incremental ? total : 1));
        }
        return list;
    }

    void Awake()
    {
        Instance = this;
        foreach (AchievementInfo a in listAchievements)
            AndroidPlugin.GameServices.Achievements.Register(a.idAndroid, a.incremental, a.totalSteps);
    }

    public void track(string eventName)
    {
        Console.WriteLine("[analytics] event " + eventName);
    }

    public void showPromo()
    {
        Console.WriteLine("[ads] would show a promotion");
    }

    public void showPub(int id, int x, int y)
    {
        Console.WriteLine("[ads] would show banner " + id + " at " + x + "," + y);
    }

    public void hidePub(int id)
    {
        Console.WriteLine("[ads] would hide banner " + id);
    }

    public void showMoreGames()
    {
        Console.WriteLine("[ads] would show the maker's other games");
    }

    public void showOtherGames()
    {
        Console.WriteLine("[ads] would show the maker's other games (quit prompt)");
    }

    public void startAsk4Rate()
    {
        Console.WriteLine("[store] would start counting launches for the rating prompt");
    }

    public void showAsk4Rate()
    {
        Console.WriteLine("[store] would ask the player to rate the game");
    }

    public void showNews()
    {
        Console.WriteLine("[news] would show the maker's news");
    }

    public void OnPrivacy()
    {
        Console.WriteLine("[privacy] would show the privacy policy");
    }

    public void showMagmaFacebook()
    {
        Console.WriteLine("[share] would open the maker's social page");
    }

    public void share(string text, string subject, string title, string url)
    {
        Console.WriteLine("[share] would share \"" + text + "\" (subject \"" + subject + "\", title \"" + title + "\", " + url + ")");
    }

    public void saveStringForCloudIOS(string key, string value)
    {
        Console.WriteLine("[cloud] would save " + key + " to the iOS cloud (" + value.Length + " characters)");
    }

    public bool isSignedIn()
    {
        return AndroidPlugin.GameServices.isSignedIn();
    }

    public void GPGSLogin()
    {
        AndroidPlugin.GameServices.SignIn();
    }

    public void GPGSLogout()
    {
        AndroidPlugin.GameServices.SignOut();
    }

    public void submitScore(int leaderboard, int score)
    {
        AndroidPlugin.GameServices.SubmitScore(leaderboard, score);
    }

    public void submitAchievement(int index)
    {
        AndroidPlugin.GameServices.Unlock(listAchievements[index].idAndroid);
    }

    public void submitAchievementIncrement(int index, int steps)
    {
        AndroidPlugin.GameServices.Increment(listAchievements[index].idAndroid, steps);
    }

    public void showLeaderboards()
    {
        AndroidPlugin.GameServices.ShowLeaderboards();
    }

    public void showAchievements()
    {
        AndroidPlugin.GameServices.ShowAchievements();
    }

    /// <summary>The billing stand-in: answers the purchase at once through the scene's event
    /// handler, unpaid ("1") unless a test set answerPaid.</summary>
    public void showBuyFeature(string identifier, string title, string description, string payload)
    {
        AndroidPlugin.Inapp.PurchaseDetails details = new AndroidPlugin.Inapp.PurchaseDetails();
        details.productId = identifier;
        details.purchaseState = answerPaid ? "0" : "1";
        Console.WriteLine("[billing] would offer \"" + title + "\" (" + identifier + "): " + (answerPaid ? "paid" : "not paid"));
        AndroidPlugin.EventHandler handler = AndroidPlugin.EventHandler.Current;
        if (handler != null)
            handler.Inapp_onPurchase(details);
    }
}
