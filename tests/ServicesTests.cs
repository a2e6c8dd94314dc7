/*
 * Drives sign-in, game ends, the shop, cloud saves, coin packs, notifications and pausing through
 * Player. It then reads the GameServices, Alerts and prefs stubs to check what reached them.
 * SignIn, StartGame and PlayClassicGame chain taps and waits into fixed flows; StartGame first
 * clears the tutorial flags and the arcade lock, so each mode opens straight into a Kid game.
 * Several tests end by requiring EngineHost.errors to be empty, so an error logged by the scene
 * fails them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using GS = AndroidPlugin.GameServices;

/// <summary>Sign-in, scores and achievements, incremental achievements, cloud save, coin
/// packs, notifications, app of the day, application pause.</summary>
public class ServicesTests : GameTest
{
    /// <summary>
    /// Finds the achievement by its number suffix. When none is kept it returns null, and Steps
    /// then throws.
    /// </summary>
    static GS.Achievements.Achievement Achievement(int index)
    {
        return GS.Achievements.kept.Find(a => a.id == "achievement_" + index);
    }

    static int Steps(int index)
    {
        return Achievement(index).currentSteps;
    }

    static int CloudInt(int field)
    {
        // Field n is the little-endian int at byte offset n * 4 of cloud slot 0, so field 6 reads
        // bytes 24 to 27. Field 0 holds the coins, as the sign-in test shows by writing 5000
        // there.
        FieldInfo stored = typeof(GS.AppState).GetField("stored", BindingFlags.NonPublic | BindingFlags.Static);
        return BitConverter.ToInt32(((Dictionary<int, byte[]>)stored.GetValue(null))[0], field * 4);
    }

    static void SignIn()
    {
        // Opens the sign-in prompt and accepts it, then waits two seconds for the sign-in to
        // settle.
        Player.Tap("btn_gamecenter");
        Player.Tap("yesPopup");
        Player.Wait(2);
    }


    static void StartGame(string mode)
    {
        Values.showTuto = false;
        Values.showTutoArcade = false;
        Values.arcadeLocked = false;
        Player.Tap("btn_play");
        Player.Wait(3);
        Player.Tap(mode);
        Player.Wait(3);
        Player.Tap("btn_kid");
        Player.Wait(6);
    }

    static string Word()
    {
        FieldInfo word = typeof(GameCamera).GetField("wordAct", BindingFlags.NonPublic | BindingFlags.Instance);
        return (string)word.GetValue(Camera.main.GetComponent<GameCamera>());
    }

    /// <summary>A classic Kid game: the first word found on the first row, the second missed on
    /// all six rows, then the end screen.</summary>
    static void PlayClassicGame()
    {
        // Typing the base letters of the current word finds it on the first row. Six rows of xxxx
        // then use up every row of the second word, and the long wait lets the end screen appear.
        StartGame("btn_classic");
        Player.Type(Naked(Word()));
        Player.Wait(5);
        for (int row = 0; row < 6; row++)
        {
            Player.Type("xxxx");
            Player.Wait(1);
        }
        Player.Wait(10);
    }

    [Fact]
    public void SignIn_PromptSignsInAndTheMenuFollowsTheSignInState()
    {
        Start();
        Player.Tap("btn_gamecenter");
        Assert.Equal("Sign in", Player.Find("yesNoPrefab").transform.FindChild("Label").GetComponent<UILabel>().text);
        // Both No and the back button close the prompt without signing in.
        Player.Tap("noPopup");
        Assert.False(Active("yesNoPrefab"));
        Player.Tap("btn_gamecenter");
        Player.Back();
        Assert.False(Active("yesNoPrefab"));
        Assert.False(GS.isSignedIn());

        // Signed out, the menu's buttons are greyed and take no tap.
        Player.Wait(2);
        // Signed out, the game-services menu opens with disabled colliders and greyed labels,
        // whose red channel is 128/255 checked to three decimals.
        Player.Tap("googlePlus");
        Player.Wait(1);
        Assert.False(Get<BoxCollider>("btn_leaderboard").enabled);
        Assert.False(Get<BoxCollider>("btn_achievements").enabled);
        Assert.Equal(128f / 255f, Player.Find("btn_leaderboard").transform.FindChild("Label").GetComponent<UILabel>().color.r, 3);
        Assert.Equal("Sign in", Player.Find("btn_logout").transform.FindChild("Label").GetComponent<UILabel>().text);
        Player.Back();
        Player.Wait(3);

        // Cloud slot 0 is given 5000 coins at offset 0 before sign-in. Signing in loads that value
        // into totalCoins.
        byte[] server = new byte[4096];
        BitConverter.GetBytes(5000).CopyTo(server, 0);
        GS.AppState.updateImmediate(0, server);
        SignIn();
        Assert.True(GS.isSignedIn());
        Assert.False(Active("yesNoPrefab"));
        Assert.Equal(5000, Values.totalCoins);

        Player.Tap("btn_gamecenter");
        Player.Wait(1);
        Assert.True(Get<BoxCollider>("btn_leaderboard").enabled);
        Assert.Equal("Sign out", Player.Find("btn_logout").transform.FindChild("Label").GetComponent<UILabel>().text);
        // The leaderboard tap prints the stub's bestScores, so the value set here must appear in
        // that output.
        GS.bestScores[0] = 120;
        Assert.Contains("best scores: 0: 120", Printed(() => Player.Tap("btn_leaderboard")));
        Assert.Contains("would show the achievements", Printed(() => Player.Tap("btn_achievements")));
        Player.Tap("btn_logout");
        Player.Wait(3);
        Assert.False(GS.isSignedIn());
        Assert.True(Active("btn_play"));
        Assert.False(Active("btn_leaderboard"));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void GameEnd_SendsBestScoreAchievementsIncrementsAndCloudState()
    {
        Start();
        SignIn();
        PlayClassicGame();
        Assert.True(Active("PanelGoodJob"));
        // Finding one word scores 100, which becomes the new best score on the end screen and in
        // bestScores[0].
        Assert.Equal("New best score!", Get<UILabel>("labelTitre").text);
        Assert.Equal(100, GS.bestScores[0]);
        Assert.Equal(1, Steps(21));
        Assert.Equal(1, Steps(16));
        Assert.Equal(0, Steps(22));
        for (int i = 0; i <= 5; i++)
            Assert.Equal(1, Steps(i));
        // The cloud state sent at game end already holds 100 in field 6 and 1 in field 14.
        Assert.Equal(100, CloudInt(6));
        Assert.Equal(1, CloudInt(14));
        Assert.True(EngineHost.errors.Count == 0, string.Join("\n", EngineHost.errors));
    }

    [Fact]
    public void ShopClose_PushesTheBoughtBonusSteps()
    {
        Start();
        SignIn();
        Values.totalCoins = 1000;
        Player.Tap("btn_shop");
        Player.Wait(3);
        Player.Tap("LettreMagiqueShop");
        Player.Tap("VisionShop");
        Player.Wait(1);
        // Achievement_18 moves on the purchase itself. Achievements 19 and 20 wait for the shop to
        // close and then get 2 steps, one for each bonus bought.
        Assert.Equal(1, Steps(18));
        Assert.Equal(0, Steps(19));
        Player.Tap("backmenu");
        Player.Wait(3);
        Assert.Equal(2, Steps(19));
        Assert.Equal(2, Steps(20));
        Assert.Equal(0, Steps(26));
        // 1000 coins less the two prices leaves 650 in cloud field 0 once the shop has closed.
        Assert.Equal(650, CloudInt(0));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void IncrementalPush_SendsTheDifferenceNoMoreThanTheStepsLeft()
    {
        Start();
        // Signed out the service answers nothing: the queue waits for the next push.
        Values.nbWordfound = 11;
        Values.nbBubblePopped = 59;
        Values.updateWordCompleted();
        Values.updateBubblePopped();
        IncrementalPusher.Instance.RequestPushAllNow();
        Assert.True(IncrementalPusher.Instance.needToBePushed[2]);

        SignIn();
        // The current steps are set by hand so that each push shows only the difference.
        // Achievement 2 at 10 gets +2 to reach 12 of 100, achievement 13 at 45 is capped at +5 to
        // reach 50, and achievement 3 at 20 gets nothing.
        Achievement(2).currentSteps = 10;
        Achievement(3).currentSteps = 20;
        Achievement(13).currentSteps = 45;
        string sent = Printed(() => IncrementalPusher.Instance.RequestPushAllNow());
        Assert.Contains("achievement_2 +2 steps (12/100)", sent);
        Assert.Contains("achievement_13 +5 steps (50/50)", sent);
        Assert.Contains("achievement_0 +10 steps (10/10)", sent);
        Assert.DoesNotContain("achievement_3 ", sent);
        Assert.DoesNotContain("achievement_30 ", sent);
        // After a signed-in push, no flag is left set.
        Assert.DoesNotContain(true, IncrementalPusher.Instance.needToBePushed);
    }

    [Fact]
    public void CloudSave_BonusUseSendsTheStateAndSignInMergesTheHigherValues()
    {
        Start();
        Values.nbLettreMagique = 1;
        Values.nbVision = 9;
        // The server copy holds 1 LettreMagique and 9 Vision, and the local copy 3 and 2. The
        // merge at sign-in keeps the higher of each, 3 and 9.
        byte[] server = ManagerVars.Instance.createDataAndroidCloud();
        Values.nbLettreMagique = 3;
        Values.nbVision = 2;
        GS.AppState.updateImmediate(0, server);
        SignIn();
        Assert.Equal(3, Values.nbLettreMagique);
        Assert.Equal(9, Values.nbVision);

        StartGame("btn_arcade");
        // Using a bonus in game sends the state at once: cloud field 1 holds the new count 2, and
        // field 5 still holds 9.
        Player.Tap("btn_All");
        Player.Wait(3);
        Player.Tap("btn_LettreMagique");
        Assert.Equal(2, Values.nbLettreMagique);
        Assert.Equal(2, CloudInt(1));
        Assert.Equal(9, CloudInt(5));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void CloudBytes_ConflictMergeKeepsTheHigherOfEachValue()
    {
        Start();
        Values.totalCoins = 40;
        Values.bestScoreArcadeHard = 900;
        Values.nbVisionUsed = 7;
        byte[] serverData = ManagerVars.Instance.createDataAndroidCloud();
        Values.totalCoins = 60;
        Values.bestScoreArcadeHard = 100;
        Values.nbVisionUsed = 0;
        // The local bytes are built after the change and the server bytes before it. The merge
        // keeps 60 coins from local, and 900 and 7 from the server.
        Player.Find("MyEventHandler").GetComponent<MyEventHandler>().GameServices_onStateConflict(0, "v2", ManagerVars.Instance.createDataAndroidCloud(), serverData);
        Assert.Equal(60, Values.totalCoins);
        Assert.Equal(900, Values.bestScoreArcadeHard);
        Assert.Equal(7, Values.nbVisionUsed);
    }

    [Fact]
    public void CloudString_TakesTheHigherValuesAndMarksLocalOnesToSend()
    {
        Start();
        Values.totalCoins = 500;
        Values.nbWordfound = 3;
        Values.nbVisionUsed = 4;
        string otherDevice = ManagerVars.Instance.makeStringForCloud();
        // The cloud string is 25 parts separated by semicolons.
        Assert.Equal(25, otherDevice.Split(';').Length);

        Values.nbWordfound = 3;
        Values.nbVisionUsed = 4;
        Values.totalCoins = 200;
        ManagerVars.Instance.cloudToSend = false;
        // The other device is ahead only in coins, so local coins become 500. Nothing local is
        // higher, so cloudToSend stays false.
        ManagerVars.Instance.computeCloudDatas(otherDevice);
        Assert.Equal(500, Values.totalCoins);
        Assert.False(ManagerVars.Instance.cloudToSend);

        // A local value above the string's stays as it is and marks the state to be sent.
        Values.nbBubbleSaved = 2;
        ManagerVars.Instance.computeCloudDatas(otherDevice);
        Assert.Equal(2, Values.nbBubbleSaved);
        Assert.True(ManagerVars.Instance.cloudToSend);
    }

    [Fact]
    public void CoinPacks_UnpaidChangesNothingAndPaidAddsThePackCoins()
    {
        Start();
        Values.totalCoins = 100;
        Player.Tap("btn_shop");
        Player.Wait(3);
        // An unpaid purchase logs the try and the failed events and leaves the coins at 100.
        string printed = Printed(() => Player.Tap("inappPack1"));
        Assert.Contains("event Shop/InApp/TryBuyPack1", printed);
        Assert.Contains("event inApp/failed/" + PluginScript.Instance.listInApp[0].identifier, printed);
        Assert.Equal(100, Values.totalCoins);

        // With answerPaid set, each purchase is reported as paid: pack 1 adds 3000, and packs 2
        // and 3 together add 60000.
        PluginScript.answerPaid = true;
        Player.Tap("inappPack1");
        Assert.Equal(3100, Values.totalCoins);
        Assert.Equal("3100", Get<UILabel>("labelShopAllCoins").text);
        Player.Tap("inappPack2");
        Player.Tap("inappPack3");
        Assert.Equal(63100, Values.totalCoins);
        Assert.Equal("63100", Get<UILabel>("labelShopAllCoins").text);
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void StorePurchase_CreditsHidesAdsSavesAndRefreshesTheShop()
    {
        Start();
        Values.totalCoins = 5;
        Player.Tap("btn_shop");
        Player.Wait(3);
        // OnInApp is called directly as the store would call it. listInApp[1] adds 10000 coins,
        // and the prefs file holds the new coins and vibration 2 at once.
        ManagerVars.Instance.OnInApp(true, PluginProps.InAppType.InAppBuyed, PluginScript.Instance.listInApp[1].identifier);
        Assert.Equal(10005, Values.totalCoins);
        Assert.Contains("vibration\t2", File.ReadAllLines(prefs));
        Assert.Equal("10005", Get<UILabel>("labelShopAllCoins").text);
        Assert.Contains("coins\t10005", File.ReadAllLines(prefs));
    }

    [Fact]
    public void Notifications_SevenAreScheduledWithTheFourTextsInTurn()
    {
        // before is read ahead of Start, so alert i must fall between days[i] * 82800000 ms and
        // 60000 ms more after it. The texts cycle through res_notif_1 to 4 by i % 4, with %1s
        // filled by the title.
        long before = AndroidPlugin.Alerts.currentTimeMillis();
        Start();
        List<AndroidPlugin.Alerts.Alert> alerts = AndroidPlugin.Alerts.scheduled;
        int[] days = { 1, 3, 7, 14, 21, 28, 35 };
        Assert.Equal(7, alerts.Count);
        for (int i = 0; i < 7; i++)
        {
            Assert.Equal("Word Pyramid", alerts[i].title);
            Assert.Equal("Notif/" + days[i] + "j", alerts[i].icon);
            Assert.InRange(alerts[i].timeMillis - before - days[i] * 82800000L, 0, 60000);
            Assert.Equal(TextManager_NotCollection.GetText("res_notif_" + (i % 4 + 1)).Replace("%1s", "Word Pyramid"), alerts[i].message);
        }
        Assert.Contains("Word Pyramid", alerts[0].message);
    }

    [Fact]
    public void AppOfTheDay_ReportedOnceAfterStart_KeyReachesThePlugin()
    {
        string printed = Printed(() => Start());
        Assert.NotNull(AppOfTheDayU5.Instance.key);
        // Assert.Single over the printed lines proves the ready line with the key appears exactly
        // once after Start.
        Assert.Single(printed.Split('\n'), line => line == "[ads] app of the day ready: " + AppOfTheDayU5.Instance.key);
    }

    [Fact]
    public void Pause_SavesReschedulesAndPausesTheGame()
    {
        Start();
        StartGame("btn_classic");
        Values.totalCoins = 777;
        // The scheduled alerts are cleared first, so the count of seven afterwards proves that
        // pausing scheduled them again.
        AndroidPlugin.Alerts.scheduled.Clear();
        Player.Pause(true);
        Player.Wait(2);
        Assert.Contains("coins\t777", File.ReadAllLines(prefs));
        Assert.Equal(7, AndroidPlugin.Alerts.scheduled.Count);
        Assert.True(Active("PanelPause"));
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void Resume_RefreshesTheMenuWhenSignedOutMeanwhile()
    {
        Start();
        SignIn();
        Player.Tap("btn_gamecenter");
        Player.Wait(1);
        Assert.True(Get<BoxCollider>("btn_achievements").enabled);
        Player.Pause(true);
        // Signing out happens while the game is paused. Resuming must refresh the open menu to the
        // signed-out state: disabled colliders and a Sign in label.
        PluginScript.Instance.GPGSLogout();
        Player.Pause(false);
        Player.Wait(1);
        Assert.False(Get<BoxCollider>("btn_leaderboard").enabled);
        Assert.False(Get<BoxCollider>("btn_achievements").enabled);
        Assert.Equal("Sign in", Player.Find("btn_logout").transform.FindChild("Label").GetComponent<UILabel>().text);
    }
}
