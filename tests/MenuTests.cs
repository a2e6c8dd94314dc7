/*
 * Plays the menus end to end through Player taps, back presses and waits, then checks which panels
 * are active and what Values, Loader, SoundManager and the game-services stub hold. Each test
 * starts from GameTest's fresh scene and temporary prefs file. Tap fails the test unless the named
 * object took the tap, and then advances time, so the seconds passed after each tap let
 * transitions and popups finish before the asserts run. Popup, SelectorLetters and WordToFind read
 * state the scene shows; WordToFind does it through reflection on a private field.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The home, settings and shop menus played from the player.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// The shop test treats entry i of these four arrays as one bonus: its buy button, its help
    /// button, its count label and its help text key. It also pairs that entry with
    /// Values.BonusPrices[i] and Bonuses()[i], so all of them must keep one order.
    /// </summary>
    static readonly string[] BuyButtons = { "LettreMagiqueShop", "ApparitionShop", "FinnishShop", "VanishShop", "VisionShop" };
    static readonly string[] HelpButtons = { "HelpLettreMagique", "HelpApparition", "HelpFinnish", "HelpVanish", "HelpVision" };
    static readonly string[] CountLabels = { "labelShopLettreMagique", "labelShopApparition", "labelShopFinnish", "labelShopVansh", "labelShopVision" };
    static readonly string[] HelpKeys = { "res_helpLettreMagique", "res_helpApparition", "res_helpFinnish", "res_helpVanish", "res_helpVision" };

    [Fact]
    public void MenuFlow_BackStepsHome_ThenQuitPanel_QuitNoAndQuitYes()
    {
        Start();
        Tap("btn_play", 2);
        Assert.True(Active("PanelModeSelect"));
        Tap("btn_classic", 2);
        Assert.True(Active("PanelDifficulty"));
        Assert.Equal(Values.enumGameMode.Classic, Values.GameModeSelected);

        // Each back step climbs one level, from difficulty to mode select and from mode select to
        // home. A back press on home opens the quit panel instead of quitting.
        Tap("backmenu", 2);
        Assert.True(Active("PanelModeSelect"));
        Assert.False(Active("PanelDifficulty"));
        Back(2);
        Assert.True(Active("PanelHome"));
        Assert.False(Active("PanelModeSelect"));
        Back(2);
        Assert.True(Active("PanelQuit"));
        Assert.False(Active("PanelHome"));
        Tap("QuitNo", 1);
        Assert.True(Active("PanelHome"));
        Assert.False(Active("PanelQuit"));

        // The prefs file is deleted before QuitYes, so the File.Exists check afterwards proves
        // that quitting writes the prefs again.
        Back(2);
        File.Delete(prefs);
        Tap("QuitYes", 0);
        Assert.True(EngineHost.quitRequested);
        Assert.True(File.Exists(prefs));
    }

    [Fact]
    public void Arcade_LockedShowsAPopupForThreeSeconds_TutorialOffUnlocksItAndSkipsTheTutorial()
    {
        Start();
        Tap("btn_play", 2);
        // After half a second the locked popup is still shown. The three-second wait below
        // outlasts it, and the difficulty panel never opened.
        Tap("btn_arcade", 0.5f);
        PopupMessage popup = Popup("PanelModeSelect");
        Assert.Equal(TextManager_NotCollection.GetText("res_arcadeLocked"), popup.label.text);
        Player.Wait(3);
        Assert.Null(Popup("PanelModeSelect"));
        Assert.False(Active("PanelDifficulty"));

        Back(2);
        Tap("btn_settings", 2);
        // Turning the tutorial off in settings clears both tutorial flags and also arcadeLocked.
        // That cleared lock is what lets arcade open below.
        Tap("tutoSettings", 0);
        Assert.False(Values.showTuto);
        Assert.False(Values.showTutoArcade);
        Assert.False(Values.arcadeLocked);
        Back(2);
        Tap("btn_play", 2);
        Tap("btn_arcade", 2);
        Assert.True(Active("PanelDifficulty"));
        Assert.Equal(Values.enumGameMode.Arcade, Values.GameModeSelected);
        Tap("btn_hard", 3);
        Assert.True(Active("PanelGame"));
        Assert.True(Active("headerArcade"));
        Assert.Equal(Values.enumDifficulty.Hard, Values.DifficultySelected);
        // The current word is read from GameCamera's private field. With the arcade tutorial
        // skipped, it is not the first tutorial word.
        Assert.NotEqual(Values.getTutoArcadeWord(0), WordToFind());
    }

    [Fact]
    public void Settings_LanguageArrowsChangeTheKeyboard_KeyboardArrowsTheLetters_BackReloadsTheWords()
    {
        Start();
        // The English filter reference is kept so that the NotSame check below proves that leaving
        // settings built a new filter.
        Filter<string> english = Loader.bloomFilter;
        Tap("btn_settings", 2);
        Assert.True(Active("PanelSettings"));
        UILabel language = Get<UILabel>("langueSelectorLabel");
        Assert.Equal("English", language.text);

        // Next from English gives Deutsch, which forces QWERTZ. The keyboard arrows then change
        // only the preview letters, not the language.
        Tap("SettingsLangueNext", 0);
        Assert.Equal("Deutsch", language.text);
        Assert.Equal(Values.allKeyboards.Qwertz, Values.KeyboardSelected);
        Tap("SettingsKeyboardNext", 0);
        Assert.Equal("ςΕΡΤΥΘ", SelectorLetters());
        Tap("SettingsKeyboardPrevious", 0);
        Assert.Equal("QWERTZ", SelectorLetters());
        // Two steps back from Deutsch pass English and land on Francais, which forces AZERTY. Two
        // steps forward return to Deutsch before leaving.
        Tap("SettingsLanguePrevious", 0);
        Tap("SettingsLanguePrevious", 0);
        Assert.Equal("Francais", language.text);
        Assert.Equal(Values.allKeyboards.Azerty, Values.KeyboardSelected);
        Tap("SettingsLangueNext", 0);
        Tap("SettingsLangueNext", 0);

        // Words are reloaded on leaving settings. After Back, Loader holds the de file, a
        // dictionary with FINDE and a new filter containing FINDE, and languechanged has been
        // cleared.
        Back(2);
        Assert.True(Active("PanelHome"));
        Assert.Equal("de", Loader.filename);
        Assert.True(Loader.words.exist("FINDE"));
        Assert.NotSame(english, Loader.bloomFilter);
        Assert.True(Loader.bloomFilter.Contains("FINDE"));
        Assert.False(Values.languechanged);
    }

    [Fact]
    public void KeyboardPreviews_SettingsAndPauseShowTheKeyboardOfTheLanguage()
    {
        Start();
        Tap("btn_settings", 2);
        Assert.Equal("QWERTY", SelectorLetters());
        Tap("SettingsLangueNext", 0);
        Assert.Equal("QWERTZ", SelectorLetters());
        Back(2);
        // The tutorial is turned off so that Kid opens a game directly. The pause preview, read
        // from GameCamera, must match the QWERTZ that Deutsch forced in settings.
        Values.showTuto = false;
        Tap("btn_play", 3);
        Tap("btn_classic", 3);
        Tap("btn_kid", 4);
        Tap("btn_pause", 1);
        string pause = "";
        foreach (GameObject letter in Camera.main.GetComponent<GameCamera>().KeyboardSelectorLetters)
            pause += letter.GetComponent<KeyScript>().letterLabel.text;
        Assert.Equal("QWERTZ", pause);
    }

    [Fact]
    public void Settings_LanguageAndKeyboardArrowsWrapAtBothEnds()
    {
        Start();
        Tap("btn_settings", 2);
        UILabel language = Get<UILabel>("langueSelectorLabel");

        // Two steps back from English wrap past Francais, the first language, to Russian, the
        // last. Next from Russian wraps back to Francais, and words_lang follows each change.
        Tap("SettingsLanguePrevious", 0);
        Tap("SettingsLanguePrevious", 0);
        Assert.Equal("Russian", language.text);
        Assert.Equal(Values.allKeyboards.ЙЦУКЕН, Values.KeyboardSelected);
        Assert.Equal("ru", Loader.words_lang);
        Tap("SettingsLangueNext", 0);
        Assert.Equal("Francais", language.text);
        Assert.Equal("fr", Loader.words_lang);

        // The keyboard arrows wrap too: previous from AZERTY gives ЙЦУКЕН, and next from there
        // returns to AZERTY.
        Tap("SettingsKeyboardPrevious", 0);
        Assert.Equal("ЙЦУКЕН", SelectorLetters());
        Tap("SettingsKeyboardNext", 0);
        Assert.Equal("AZERTY", SelectorLetters());
    }

    [Fact]
    public void Settings_AKeyboardChosenAfterTheLanguage_ComesBackAfterARestart()
    {
        Start();
        Tap("btn_settings", 2);
        // Previous from English picks Francais with its AZERTY. QWERTY is then chosen after the
        // language, and that choice is what must survive the restart.
        Tap("SettingsLanguePrevious", 0);
        Tap("SettingsKeyboardNext", 0);
        Assert.Equal(Values.allLangues.Francais, Values.langueSelected);
        Assert.Equal(Values.allKeyboards.Qwerty, Values.KeyboardSelected);
        // Pausing saves the prefs to the temporary file, and the second Start reloads them from
        // that same file.
        Player.Pause(true);

        Start();

        Assert.Equal(Values.allLangues.Francais, Values.langueSelected);
        Assert.Equal(Values.allKeyboards.Qwerty, Values.KeyboardSelected);
        Assert.Equal("fr", Loader.words_lang);
    }

    [Fact]
    public void Settings_MusicAndSoundCheckboxes_ResetTuto_MusicChoiceKeptAfterRestart()
    {
        Start();
        Tap("btn_settings", 2);
        // The test reads listAudio[0] as the music source and effect as the source that plays tap
        // sounds.
        AudioSource music = SoundManager.Instance.listAudio[0];
        AudioSource effect = SoundManager.Instance.effect;

        Tap("musicSettings", 0);
        Assert.False(Values.musicEnabled);
        Assert.False(music.isPlaying);
        Tap("musicSettings", 0);
        Assert.True(music.isPlaying);

        // With sound off, a keyboard arrow tap leaves the effect source silent. Turning sound back
        // on plays the effect for that tap straight away.
        Tap("soundSettings", 1);
        Assert.False(Values.soundEnabled);
        Tap("SettingsKeyboardNext", 0);
        Assert.False(effect.isPlaying);
        Tap("soundSettings", 0);
        Assert.True(Values.soundEnabled);
        Assert.True(effect.isPlaying);

        Tap("tutoSettings", 0);
        Assert.False(Values.showTuto);
        // Reset tuto turns both tutorial flags back on, even after the checkbox above cleared
        // showTuto.
        Tap("resettuto", 0);
        Assert.True(Values.showTuto);
        Assert.True(Values.showTutoArcade);

        // Music is switched off just before the restart, with no pause. The reloaded prefs still
        // give musicEnabled false, and the new SoundManager's music stays silent.
        Tap("musicSettings", 0);
        Start();
        Assert.False(Values.musicEnabled);
        Assert.False(SoundManager.Instance.listAudio[0].isPlaying);
    }

    [Fact]
    public void Settings_AboutOpensAndBackClosesIt_PrivacyPolicyReachesThePlugin()
    {
        Start();
        Tap("btn_settings", 2);
        Tap("about", 0);
        Assert.True(Active("aboutPopup"));
        Assert.False(Active("PanelSettings"));

        // Printed captures the console during the tap. The test expects the plugin to print a
        // [privacy] line when it gets the policy request.
        string printed = Printed(() => Tap("privacypolicy", 0));
        Assert.Contains("[privacy]", printed);

        // The first Back closes only the about popup and returns to settings. A second Back goes
        // home.
        Back(0);
        Assert.False(Active("aboutPopup"));
        Assert.True(Active("PanelSettings"));
        Back(2);
        Assert.True(Active("PanelHome"));
    }

    [Fact]
    public void Shop_FromHome_BuyingWithEnoughCoinsAddsOneAndBounces_WithoutShowsNotEnough_BackPushes()
    {
        // The prefs file is written as tab-separated key and value lines before Start loads it, so
        // the shop opens showing 900 coins.
        File.WriteAllText(prefs, "coins\t900\n");
        Start();
        // Signing in lets the achievement steps pushed on leaving the shop reach the stub's kept
        // list.
        PluginScript.Instance.GPGSLogin();
        Tap("btn_shop", 3);
        Assert.True(Active("PanelShop"));
        Assert.Equal("900", Get<UILabel>("labelShopAllCoins").text);

        // coins tracks the expected balance. After all five buys it is 0, so the five prices add
        // up to exactly 900.
        int coins = 900;
        for (int i = 0; i < 5; i++)
        {
            UILabel count = Get<UILabel>(CountLabels[i]);
            Tap(BuyButtons[i], 0);
            coins -= Values.BonusPrices[i];
            Assert.Equal(coins, Values.totalCoins);
            Assert.Equal(1, Bonuses()[i]);
            // Each buy shows a +1 popup and starts the count label's scale tween. The label still
            // reads 0 until half a second passes; then it reads 1 and its scale is back at 30, 30,
            // 1.
            Assert.Equal("+1", Popup("PanelShop").label.text);
            Assert.True(count.GetComponent<TweenScale>().enabled);
            Assert.Equal("0", count.text);
            Player.Wait(0.5f);
            Assert.Equal("1", count.text);
            Assert.Equal(new Vector3(30, 30, 1), count.transform.localScale);
        }

        // Vision costs more than the 0 coins left, so this tap shows the not-enough text and
        // leaves the coins and every count unchanged.
        Tap("VisionShop", 0);
        Assert.Equal(TextManager_NotCollection.GetText("res_notenough"), Popup("PanelShop").label.text);
        Assert.Equal(0, Values.totalCoins);
        Assert.Equal(new[] { 1, 1, 1, 1, 1 }, Bonuses());

        Back(2);
        Assert.True(Active("PanelHome"));
        Assert.False(Active("PanelShop"));
        // Leaving the shop pushes the bought bonuses: achievement_19 has 5 steps, one for each
        // bonus bought, and its push flag is cleared.
        Assert.False(IncrementalPusher.Instance.needToBePushed[19]);
        Assert.Equal(5, AndroidPlugin.GameServices.Achievements.kept.Find(a => a.id == "achievement_19").currentSteps);
    }

    [Fact]
    public void Shop_FromModeSelection_HelpPopupsOneAtATime_HelpScreenClosesFirstOnBack()
    {
        Start();
        Tap("btn_play", 2);
        Tap("btn_modeShop", 3);
        Assert.True(Active("PanelShop"));
        Assert.False(Active("PanelModeSelect"));

        for (int i = 0; i < 5; i++)
        {
            // Tapping the next help button right away must not add a second popup. Only one stays,
            // with the text for button i, and it is gone after 3.1 seconds.
            Tap(HelpButtons[i], 0);
            Tap(HelpButtons[(i + 1) % 5], 0);
            Assert.Single(Player.Find("PanelShop").GetComponentsInChildren<PopupMessage>());
            Assert.Equal(TextManager_NotCollection.GetText(HelpKeys[i]), Popup("PanelShop").label.text);
            Player.Wait(3.1f);
            Assert.Null(Popup("PanelShop"));
        }

        // The help screen replaces the shop. Back closes it first and shows the shop again; a
        // second Back then goes home.
        Tap("help", 0);
        Assert.True(Active("PanelHelp"));
        Assert.False(Active("PanelShop"));
        Back(0);
        Assert.False(Active("PanelHelp"));
        Assert.True(Active("PanelShop"));
        Back(2);
        Assert.True(Active("PanelHome"));
    }

    [Fact]
    public void HomeButtons_ReachTheirPluginCallsAndAchievements()
    {
        Start();
        PluginScript.Instance.GPGSLogin();

        // These buttons are checked only through the lines the plugin prints to the console when
        // each one is tapped.
        Assert.Contains("[ads] would show the maker's other games", Printed(() => Tap("btn_moreGames", 0)));
        Assert.Contains("[share] would open the maker's social page", Printed(() => Tap("btn_facebook", 0)));
        string share = Printed(() => Tap("btn_share", 0));
        Assert.Contains("I am playing Word Pyramid! Join me: " + PluginScript.Instance.googlshare, share);
        // After these taps, achievements 32, 33 and 34 are complete: each one's current steps
        // equal its total.
        foreach (int id in new[] { 32, 33, 34 })
        {
            AndroidPlugin.GameServices.Achievements.Achievement a = AndroidPlugin.GameServices.Achievements.kept.Find(x => x.id == "achievement_" + id);
            Assert.Equal(a.totalSteps, a.currentSteps);
        }

        // The newsletter button is switched on by hand before the tap. The tap must then print the
        // browser line with the plugin's newsletterURl.
        Player.Find("PanelHome").transform.FindChild("btn_newsletter").gameObject.SetActive(true);
        Assert.Contains("[browser] would open " + PluginScript.Instance.newsletterURl, Printed(() => Tap("btn_newsletter", 0)));
    }

    /// <summary>
    /// Passes name as the assert message, so a tap that no object took fails the test showing that
    /// name. Waiting afterwards lets panel tweens finish.
    /// </summary>
    static void Tap(string name, float seconds)
    {
        Assert.True(Player.Tap(name), name);
        Player.Wait(seconds);
    }

    /// <summary>
    /// Same pattern as Tap for the device back button, but with no check on whether anything
    /// handled it.
    /// </summary>
    static void Back(float seconds)
    {
        Player.Back();
        Player.Wait(seconds);
    }

    /// <summary>The newest popup on that panel, or null.</summary>
    static PopupMessage Popup(string panel)
    {
        // The last PopupMessage under the panel is taken as the newest. An empty array gives null,
        // which is how the tests check that a popup has gone.
        PopupMessage[] popups = Player.Find(panel).GetComponentsInChildren<PopupMessage>();
        return popups.Length == 0 ? null : popups[popups.Length - 1];
    }

    static string SelectorLetters()
    {
        string letters = "";
        // Joins the preview keys' letters in their order, giving for example QWERTY for the
        // English keyboard.
        foreach (GameObject letter in Camera.main.GetComponent<HomeCamera>().KeyboardSelectorLetters)
            letters += letter.GetComponent<KeyScript>().letterLabel.text;
        return letters;
    }

    static int[] Bonuses()
    {
        // The order matches BuyButtons and Values.BonusPrices, so Bonuses()[i] is the count for
        // bonus i.
        return new[] { Values.nbLettreMagique, Values.nbApparition, Values.nbFinnish, Values.nbVanish, Values.nbVision };
    }

    static string WordToFind()
    {
        // GetField returns null if wordAct is renamed or becomes public, and field.GetValue would
        // then throw.
        FieldInfo field = typeof(GameCamera).GetField("wordAct", BindingFlags.Instance | BindingFlags.NonPublic);
        return (string)field.GetValue(Camera.main.GetComponent<GameCamera>());
    }
}
