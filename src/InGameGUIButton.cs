/*
 * Routes each UI press to its action. Every button object carries one enumButtonType value, and
 * OnClick switches on it to call shared singletons and the screen controllers on the main camera.
 * Most cases follow the same order: send an analytics label through PluginScript.Instance.track,
 * play the click through SoundManager.Instance, then change HomeCamera or GameCamera state. Menu
 * choices also write static state in Values: the selected mode, difficulty, keyboard, language and
 * tutorial flags. Home-screen cases need a HomeCamera on Camera.main and in-game cases need a
 * GameCamera. The pause-home and good-job-home returns use both.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Put one of these on each clickable object and pick buttonType in the Inspector. OnClick is
/// private and nothing in this class calls it, so it is reached by name through Unity messaging,
/// for example a SendMessage from the UI input code.
/// </summary>
public class InGameGUIButton : MonoBehaviour
{
    /// <summary>
    /// Members are grouped by the screen they belong to. Unity stores a serialized enum field as
    /// its integer value. Inserting or reordering members therefore shifts which action every
    /// already-configured button runs, so new members belong at the end.
    /// </summary>
    public enum enumButtonType
    {
        None,
        Play,
        MoreGames,
        Facebook,
        Share,
        Settings,
        QuitYes,
        QuitNo,
        Classic,
        Arcade,
        Shop,
        Kid,
        Easy,
        Normal,
        Hard,
        LettreMagiqueShop,
        ApparitionShop,
        FinnishShop,
        VanishShop,
        VisionShop,
        MoreGoldsShop,
        HelpLettreMagique,
        HelpApparition,
        HelpFinnish,
        HelpVanish,
        HelpVision,
        Statistiques,
        CheckboxSound,
        CheckboxMusic,
        StatsReset,
        goodJobNext,
        goodJobHome,
        IgLettreMagique,
        IgApparition,
        IgFinnish,
        IgVanish,
        IgVision,
        IgPause,
        IgStopPause,
        pauseHomeButton,
        SettingsKeyboardNext,
        SettingsKeyboardPrevious,
        PauseKeyboardNext,
        PauseKeyboardPrevious,
        SettingsLangueNext,
        SettingsLanguePrevious,
        OtherGames,
        GameCenter,
        inappPack1,
        inappPack2,
        inappPack3,
        googlePlus,
        leaderboard,
        achievements,
        yesPopup,
        noPopup,
        backmenu,
        backingame,
        logout,
        news,
        help,
        resettuto,
        about,
        privacypolicy,
        checkboxTuto,
        newsletter
    }

    /// <summary>
    /// Public so Unity serializes it and shows it in the Inspector. A button left at the default,
    /// None (value 0), has no case of its own and reaches default, which does nothing.
    /// </summary>
    public InGameGUIButton.enumButtonType buttonType;

    /// <summary>
    /// Every case looks up its component again with Camera.main.GetComponent, so nothing is kept
    /// between clicks. If the main camera lacks the component a case uses, that case throws
    /// NullReferenceException at its first member access. One click runs exactly one case.
    /// </summary>
    private void OnClick()
    {
        switch (buttonType)
        {
            /* Home */
            case enumButtonType.Play:
                PluginScript.Instance.track("Home/Play");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // PanelCurrent is set to ModeSelect before hideHome(false) runs. The panel
                // HomeCamera moves to is chosen through this field rather than passed as an
                // argument.
                Camera.main.GetComponent<HomeCamera>().PanelCurrent = HomeCamera.enumAllPanels.ModeSelect;
                Camera.main.GetComponent<HomeCamera>().hideHome(false);
                break;
            case enumButtonType.MoreGames:
                PluginScript.Instance.track("Home/MoreGames");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                PluginScript.Instance.showMoreGames();
                PluginScript.Instance.submitAchievement (34);
                break;
            case enumButtonType.newsletter:
                Application.OpenURL(PluginScript.Instance.newsletterURl);
                break;
            case enumButtonType.Facebook:
                PluginScript.Instance.track("Home/Facebook");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                PluginScript.Instance.showMagmaFacebook();		
                PluginScript.Instance.submitAchievement (33);
                break;
            case enumButtonType.Share:
                PluginScript.Instance.track("Home/Share");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                string finalText = TextManager_NotCollection.GetText("res_share");
                // The share template carries placeholders that are filled in turn. String.Replace
                // swaps every occurrence, so with a template "Try %1s at %2s", app name "Game" and
                // googlshare "link", the text becomes "Try Game at link". A template without a
                // placeholder passes through unchanged.
                finalText = finalText.Replace("%1s", TextManager_NotCollection.GetText("res_app_name"));
                finalText = finalText.Replace("%2s", PluginScript.Instance.googlshare);
                // The app name text is passed twice, in the second and third arguments, alongside
                // the finished text and the minipage value.
                PluginScript.Instance.share(finalText, TextManager_NotCollection.GetText("res_app_name"), TextManager_NotCollection.GetText("res_app_name"), PluginScript.Instance.minipage);
                PluginScript.Instance.submitAchievement (32);
                break;
            case enumButtonType.Settings:
                PluginScript.Instance.track("Home/Settings");
                SoundManager.Instance.playSound(SoundType.buttonClick);
			    // Here hideHome(true) runs before PanelCurrent changes, the reverse of the Play
			    // case. Check HomeCamera's handling of both before swapping the order in either
			    // case.
			    Camera.main.GetComponent<HomeCamera>().hideHome(true);
                Camera.main.GetComponent<HomeCamera>().PanelCurrent = HomeCamera.enumAllPanels.Settings;
                break;
            case enumButtonType.QuitYes:
                PluginScript.Instance.track("Quit/yes");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Application.Quit();
                break;
            case enumButtonType.QuitNo:
                PluginScript.Instance.track("Quit/No");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Camera.main.GetComponent<HomeCamera>().PanelCurrent = HomeCamera.enumAllPanels.Home;
                // switchDisplay takes no argument, so it acts on whatever PanelCurrent holds. The
                // field must be set first, as it is here and in the Statistiques case.
                Camera.main.GetComponent<HomeCamera>().switchDisplay();
                break;
            /* Mode selector */
            case enumButtonType.Classic:
                PluginScript.Instance.track("ModeSelector/Classic");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // The chosen mode is kept in static Values.GameModeSelected. The difficulty cases
                // below read it only to build their tracking label.
                Values.GameModeSelected = Values.enumGameMode.Classic;
                Camera.main.GetComponent<HomeCamera>().PanelCurrent = HomeCamera.enumAllPanels.Difficulty;
                Camera.main.GetComponent<HomeCamera>().hideMode(false,false);
                break;
            case enumButtonType.Arcade:
                // A locked Arcade only opens the blocked popup. It sends no tracking label, plays
                // no click sound, and leaves GameModeSelected unchanged.
                if(Values.arcadeLocked)
                {
                    Camera.main.GetComponent<HomeCamera>().showPopupMessageArcadeBlocked();
                }
                else
                {
                     PluginScript.Instance.track("ModeSelector/Arcade");
                    SoundManager.Instance.playSound(SoundType.buttonClick);
                    Values.GameModeSelected = Values.enumGameMode.Arcade;
                    Camera.main.GetComponent<HomeCamera>().PanelCurrent = HomeCamera.enumAllPanels.Difficulty;
                    Camera.main.GetComponent<HomeCamera>().hideMode(false,false);
                }
               
                break;
            case enumButtonType.Shop:
                // The click sound plays before the panel check, so it is heard even when neither
                // branch below applies.
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // The shop can be opened from two panels, and each branch uses its own tracking
                // label and hide call. When PanelCurrent is any other panel, the click changes
                // nothing after the sound.
                if(Camera.main.GetComponent<HomeCamera>().PanelCurrent == HomeCamera.enumAllPanels.Home)
                {
                    PluginScript.Instance.track("Home/Shop");
                    Camera.main.GetComponent<HomeCamera>().PanelCurrent = HomeCamera.enumAllPanels.Shop;
                    Camera.main.GetComponent<HomeCamera>().hideHome(true);
                }
                else if(Camera.main.GetComponent<HomeCamera>().PanelCurrent == HomeCamera.enumAllPanels.ModeSelect)
                {
                    PluginScript.Instance.track("ModeSelector/Shop");
                    Camera.main.GetComponent<HomeCamera>().PanelCurrent = HomeCamera.enumAllPanels.Shop;
                    // hideMode takes one argument here and two everywhere else in this method, so
                    // HomeCamera must offer both forms.
                    Camera.main.GetComponent<HomeCamera>().hideMode(true);
                }
                break;
            /* Difficulty selector */
            case enumButtonType.Kid:
                // The tracking label depends on the stored mode. Any mode other than Arcade,
                // including one never set, is reported under the Classic path. The same pattern
                // repeats for Easy, Normal and Hard.
                if(Values.GameModeSelected == Values.enumGameMode.Arcade)
                {
                    PluginScript.Instance.track("ModeSelector/Arcade/Kid");
                }
                else
                {
                    PluginScript.Instance.track("ModeSelector/Classic/Kid");
                }
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // The difficulty is written to Values before hideForGameStart is called, so that
                // call sees this click's choice rather than a previous one.
                Values.DifficultySelected = Values.enumDifficulty.Kid;
                Camera.main.GetComponent<HomeCamera>().hideForGameStart();
                break;
            case enumButtonType.Easy:
                if(Values.GameModeSelected == Values.enumGameMode.Arcade)
                {
                    PluginScript.Instance.track("ModeSelector/Arcade/Easy");
                }
                else
                {
                    PluginScript.Instance.track("ModeSelector/Classic/Easy");
                }
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Values.DifficultySelected = Values.enumDifficulty.Easy;
                Camera.main.GetComponent<HomeCamera>().hideForGameStart();
                break;
            case enumButtonType.Normal:
                if(Values.GameModeSelected == Values.enumGameMode.Arcade)
                {
                    PluginScript.Instance.track("ModeSelector/Arcade/Normal");
                }
                else
                {
                    PluginScript.Instance.track("ModeSelector/Classic/Normal");
                }
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Values.DifficultySelected = Values.enumDifficulty.Normal;
                Camera.main.GetComponent<HomeCamera>().hideForGameStart();
                break;
            case enumButtonType.Hard:
                if(Values.GameModeSelected == Values.enumGameMode.Arcade)
                {
                    PluginScript.Instance.track("ModeSelector/Arcade/Hard");
                }
                else
                {
                    PluginScript.Instance.track("ModeSelector/Classic/Hard");
                }
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Values.DifficultySelected = Values.enumDifficulty.Hard;
                Camera.main.GetComponent<HomeCamera>().hideForGameStart();
                break;
            /* Shop */
            case enumButtonType.ApparitionShop:
                // Each shop bonus button hands its bonus type to HomeCamera.tryBuy. These cases
                // add no tracking label or click sound of their own.
                Camera.main.GetComponent<HomeCamera>().tryBuy(Values.allBonusType.Apparition);
                break;
            case enumButtonType.LettreMagiqueShop:
                Camera.main.GetComponent<HomeCamera>().tryBuy(Values.allBonusType.LettreMagique);
                break;
            case enumButtonType.FinnishShop:
                Camera.main.GetComponent<HomeCamera>().tryBuy(Values.allBonusType.Finnish);
                break;
            case enumButtonType.VanishShop:
                Camera.main.GetComponent<HomeCamera>().tryBuy(Values.allBonusType.Vanish);
                break;
            case enumButtonType.VisionShop:
                Camera.main.GetComponent<HomeCamera>().tryBuy(Values.allBonusType.Vision);
                break;
            case enumButtonType.MoreGoldsShop:
                break;
                /* Help button */
            case enumButtonType.HelpLettreMagique:
                // showPopupMessage takes no argument, so the text is chosen through MessageToShow.
                // It must be assigned first, or the popup shows whatever message was set last.
                Camera.main.GetComponent<HomeCamera>().MessageToShow = HomeCamera.enumAllMessages.LettreMagique;
                Camera.main.GetComponent<HomeCamera>().showPopupMessage();
                break;
            case enumButtonType.HelpApparition:
                Camera.main.GetComponent<HomeCamera>().MessageToShow = HomeCamera.enumAllMessages.Apparition;
                Camera.main.GetComponent<HomeCamera>().showPopupMessage();
                break;
            case enumButtonType.HelpFinnish:
                Camera.main.GetComponent<HomeCamera>().MessageToShow = HomeCamera.enumAllMessages.Finnish;
                Camera.main.GetComponent<HomeCamera>().showPopupMessage();
                break;
            case enumButtonType.HelpVanish:
                Camera.main.GetComponent<HomeCamera>().MessageToShow = HomeCamera.enumAllMessages.Vanish;
                Camera.main.GetComponent<HomeCamera>().showPopupMessage();
                break;
            case enumButtonType.HelpVision:
                Camera.main.GetComponent<HomeCamera>().MessageToShow = HomeCamera.enumAllMessages.Vision;
                Camera.main.GetComponent<HomeCamera>().showPopupMessage();
                break;
            /* Statistiques */
            case enumButtonType.Statistiques:
                Camera.main.GetComponent<HomeCamera>().PanelCurrent = HomeCamera.enumAllPanels.Statistiques;
                Camera.main.GetComponent<HomeCamera>().switchDisplay();
                break;
            case enumButtonType.CheckboxMusic:
                SoundManager.Instance.playSound(SoundType.buttonClick);
              // The music checkbox plays the click before toggling. The sound checkbox below calls
              // changeSoundState without playing a click here.
              Camera.main.GetComponent<HomeCamera>().changeMusicState();
                break;
            case enumButtonType.CheckboxSound:
                Camera.main.GetComponent<HomeCamera>().changeSoundState();
                break;
            case enumButtonType.StatsReset:
                break;
                /* Good Job! */
            case enumButtonType.goodJobNext:
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // The next-level button only asks GameCamera to replay. It does not track or
                // change Values.
                Camera.main.GetComponent<GameCamera>().replay();
                break;
            case enumButtonType.IgLettreMagique:
                // Each in-game bonus button calls the GameCamera method of the same name with
                // false.
                Camera.main.GetComponent<GameCamera>().LettreMagique(false);
                break;
            case enumButtonType.IgApparition:
                Camera.main.GetComponent<GameCamera>().Apparition(false);
                break;
            case enumButtonType.IgFinnish:
                Camera.main.GetComponent<GameCamera>().Finnish(false);
                break;
            case enumButtonType.IgVanish:
                Camera.main.GetComponent<GameCamera>().Vanish(false);
                break;
            case enumButtonType.IgVision:
                Camera.main.GetComponent<GameCamera>().Vision(false);
                break;
            case enumButtonType.IgPause:
		PluginScript.Instance.track("InGame/Pause");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // Pausing goes through hideGamePanel. Resuming goes through UnPauseGame in the
                // next case rather than a matching show call.
                Camera.main.GetComponent<GameCamera>().hideGamePanel();
                break;
            case enumButtonType.IgStopPause:
		PluginScript.Instance.track("InGame/UnPause");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Camera.main.GetComponent<GameCamera>().UnPauseGame();
                break;
            case enumButtonType.pauseHomeButton:
		PluginScript.Instance.track("InGame/Pause/Home");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // Leaving a paused game takes several steps in order: hide the game panel, clear
                // isPlaying, deactivate the pause panel, then let HomeCamera show the home screen.
                // Both components sit on the same main camera.
                Camera.main.GetComponent<GameCamera>().showGamePanel(false);
                Camera.main.GetComponent<GameCamera>().isPlaying = false;
                // SetActiveRecursively(false) deactivates PanelPause and every child object under
                // it.
                Camera.main.GetComponent<GameCamera>().PanelPause.SetActiveRecursively(false);
			    Camera.main.GetComponent<HomeCamera>().showForHomeEnter();
                break;
            /* Settings */
            case enumButtonType.SettingsKeyboardNext:
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // Both the settings and the pause keyboard buttons step the same static value in
                // Values by +1 or -1. Only the selector refreshed afterwards differs: HomeCamera
                // for settings, GameCamera for pause. The value changes before the refresh so the
                // selector shows the new choice.
                Values.updateKeyboardAct(1);
                Camera.main.GetComponent<HomeCamera>().changeKeyboardSelector();
                break;
            case enumButtonType.SettingsKeyboardPrevious:
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Values.updateKeyboardAct(-1);
                Camera.main.GetComponent<HomeCamera>().changeKeyboardSelector();
                break;
            case enumButtonType.PauseKeyboardNext:
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Values.updateKeyboardAct(1);
                Camera.main.GetComponent<GameCamera>().changeKeyboardSelector();
                break;
            case enumButtonType.PauseKeyboardPrevious:
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Values.updateKeyboardAct(-1);
                Camera.main.GetComponent<GameCamera>().changeKeyboardSelector();
                break;
            case enumButtonType.SettingsLangueNext:
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // Language works like the keyboard selector. The static value steps by one, then
                // HomeCamera redraws its selector.
                Values.updateLangueAct(1);
                Camera.main.GetComponent<HomeCamera>().changeLangueSelector();
                break;
            case enumButtonType.SettingsLanguePrevious:
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Values.updateLangueAct(-1);
                Camera.main.GetComponent<HomeCamera>().changeLangueSelector();
                break;
            /* good job */
            case enumButtonType.goodJobHome:
		PluginScript.Instance.track("InGame/GoodJob/Home");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // Returning home after a finished level follows the pause-home order. hidePub on
                // ManagerVars runs first, and the panel switched off is PanelGoodJob rather than
                // PanelPause.
                ManagerVars.Instance.hidePub();
                Camera.main.GetComponent<GameCamera>().isPlaying = false;
                Camera.main.GetComponent<GameCamera>().PanelGoodJob.SetActiveRecursively(false);
			    Camera.main.GetComponent<HomeCamera>().showForHomeEnter();
                break;
            case enumButtonType.OtherGames:
                PluginScript.Instance.track("Quit/OtherGame");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                PluginScript.Instance.showOtherGames();
                break;
            case enumButtonType.GameCenter:
                // A signed-out player gets the login popup, with no tracking or click sound. Only
                // a signed-in player reaches the leaderboard and achievement popup.
                if(!PluginScript.Instance.isSignedIn())
                {
                    Camera.main.GetComponent<HomeCamera>().showPopupLogin();
                }
                else
                {
			PluginScript.Instance.track("Home/Gamecenter");
                    SoundManager.Instance.playSound(SoundType.buttonClick);
                    Camera.main.GetComponent<HomeCamera>().showLeaderAchievPopup();
                }

                break;
            case enumButtonType.inappPack1:
			PluginScript.Instance.track("Shop/InApp/TryBuyPack1");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                // Each pack button reads its product identifier from listInApp by position: pack 1
                // uses index 0, pack 2 index 1, pack 3 index 2. The list must therefore hold at
                // least three entries before pack 3 is pressed. Two labels are tracked: the button
                // press, then the identifier being bought.
                PluginScript.Instance.track("InApp/buy/" + PluginScript.Instance.listInApp[0].identifier);
                // The title and description come from text resources numbered to match the pack.
                // The last argument is a fixed literal.
                PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[0].identifier, TextManager_NotCollection.GetText("res_titlepack1"), TextManager_NotCollection.GetText("res_descpack1"), "try buy pack 1");
                // No result of showBuyFeature is checked here before showShopPannel is called.
                Camera.main.GetComponent<HomeCamera>().showShopPannel();
                break;
            case enumButtonType.inappPack2:
			PluginScript.Instance.track("Shop/InApp/TryBuyPack2");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                      PluginScript.Instance.track("InApp/buy/" + PluginScript.Instance.listInApp[1].identifier);
                PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[1].identifier, TextManager_NotCollection.GetText("res_titlepack2"), TextManager_NotCollection.GetText("res_descpack2"), "try buy pack 2");
                Camera.main.GetComponent<HomeCamera>().showShopPannel();
                break;
            case enumButtonType.inappPack3:
			PluginScript.Instance.track("Shop/InApp/TryBuyPack3");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                      PluginScript.Instance.track("InApp/buy/" + PluginScript.Instance.listInApp[2].identifier);
                PluginScript.Instance.showBuyFeature(PluginScript.Instance.listInApp[2].identifier, TextManager_NotCollection.GetText("res_titlepack3"), TextManager_NotCollection.GetText("res_descpack3"), "try buy pack 3");
                Camera.main.GetComponent<HomeCamera>().showShopPannel();
                break;
            case enumButtonType.googlePlus:
			// Opens the same popup as a signed-in GameCenter press and tracks the same label, but
			// without checking sign-in first.
			PluginScript.Instance.track("Home/Gamecenter");
                SoundManager.Instance.playSound(SoundType.buttonClick);
                Camera.main.GetComponent<HomeCamera>().showLeaderAchievPopup();
                break;
            case enumButtonType.leaderboard:
                // Leaderboards and achievements open only for a signed-in player. Otherwise the
                // press does nothing, with no popup or sound.
                if (PluginScript.Instance.isSignedIn()) {
                    PluginScript.Instance.showLeaderboards();
                }
                break;
            case enumButtonType.achievements:
                if (PluginScript.Instance.isSignedIn()) {
                    PluginScript.Instance.showAchievements();
                }
                break;
            case enumButtonType.yesPopup:
                Camera.main.GetComponent<HomeCamera>().yesPopup();
                break;
            case enumButtonType.noPopup:
                Camera.main.GetComponent<HomeCamera>().noPopup();
                break;
            case enumButtonType.backmenu:
                Camera.main.GetComponent<HomeCamera>().backButton();
                break;
            case enumButtonType.backingame:
                Camera.main.GetComponent<GameCamera>().backButton();
                break;
            case enumButtonType.logout:
                // One button serves both directions. Signed in, it logs out and runs HomeCamera's
                // back action; signed out, it starts login and stays on the current panel.
                if (PluginScript.Instance.isSignedIn()) {
                    PluginScript.Instance.GPGSLogout();
                    Camera.main.GetComponent<HomeCamera>().backButton();
                } else {
                    PluginScript.Instance.GPGSLogin();
                }
                break;
            case enumButtonType.news:
                PluginScript.Instance.showNews();
                break;
            case enumButtonType.help:
                Camera.main.GetComponent<HomeCamera>().showHelp();
                break;
            case enumButtonType.resettuto:
                // Resetting sets both tutorial flags to true. Nothing else is called here, so the
                // effect shows only where Values.showTuto and Values.showTutoArcade are next read.
                Values.showTuto = true;
                Values.showTutoArcade = true;
                break;
            case enumButtonType.about:
                Camera.main.GetComponent<HomeCamera>().showAbout();
                break;
            case enumButtonType.privacypolicy:
                PluginScript.Instance.OnPrivacy();
                break;
            case enumButtonType.checkboxTuto:
                // The tutorial checkbox defers entirely to HomeCamera.changeTutoStep.
                Camera.main.GetComponent<HomeCamera>().changeTutoStep();
                break;
            // None and any member without a case, such as HelpLettreMagique's neighbours listed
            // above only by name, end here with no effect.
            default:
                break;
        }
    }
}
