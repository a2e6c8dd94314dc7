/*
 * Runs the home menu as a small state machine keyed on PanelCurrent. Escape (read in Update) and
 * on-screen buttons call backButton or a show method, which start a hide tween and set the next
 * state. switchDisplayThread, started directly or handed by name to Values tween helpers with the
 * main camera's object, then deactivates every panel and shows the one PanelCurrent names, with
 * its ad setup and enter animation. The shop, settings, sign-in overlay, help and about views
 * share these panels and flags. The homming flag separates menu time from play time: it gates
 * Escape and picks which set of audio checkboxes is read.
 */
using UnityEngine;
using System.Collections;

public class HomeCamera : MonoBehaviour
{

	/// <summary>
	/// Values of PanelCurrent. Statistiques, leaderAchiev, yesNoPopup and aboutPopup have no panel
	/// of their own; they mark overlays or sub-views that backButton handles before a switch.
	/// </summary>
	public enum enumAllPanels{Home, Difficulty, ModeSelect, Quit, Settings, Shop, Statistiques, leaderAchiev, yesNoPopup, aboutPopup};
	/// <summary>
	/// Selects the help text showPopupMessage shows, through MessageToShow.
	/// </summary>
	public enum enumAllMessages {LettreMagique, Apparition, Finnish, Vanish, Vision}
	public GameObject PanelHome, PanelDifficulty, PanelModeSelect, PanelQuit, PanelSettings, PanelShop, PanelHelp;
	public GameObject btn_play, btn_shop, btn_moreGames,btn_leaderboard, btn_achievements, btn_logout, btn_appOfDay, btn_facebook, btn_gamecenter, btn_share, btn_settings;
	public GameObject btn_classic, btn_arcade, btn_modeShop;
	public GameObject btn_kid, btn_easy, btn_normal, btn_hard, btn_newsletter;
	public UITexture bg_pyramide;
	public GameObject particleMaster;
	public UISprite logo;
	public GameObject backgroundIG, black;
	public UILabel labelShopLettreMagique,labelShopApparition,labelShopFinnish,labelShopVansh,labelShopVision,labelShopAllCoins;
	public GameObject PopupPrefab, yesNorefab, aboutPopup; 
	/// <summary>
	/// Latest shop feedback popup; each call overwrites it, and nothing here destroys it.
	/// </summary>
	private GameObject popupTemp;
	public GameObject messagePrefab;
	public enumAllMessages MessageToShow = enumAllMessages.LettreMagique;
	/// <summary>
	/// Navigation state: backButton and the show methods write it, and switchDisplayThread reads it
	/// after its delay to pick the panel to activate.
	/// </summary>
	public enumAllPanels PanelCurrent = enumAllPanels.Home;
	/// <summary>
	/// Set by MMUSIAListOpen and cleared by MMUSIAListClose; while true, Update ignores Escape.
	/// </summary>
	public bool mmusiaIsOpen = false;

	/// <summary>
	/// The single info popup at a time: showPopupMessage builds one only when this is null, and
	/// backButton destroys it before navigating.
	/// </summary>
	private GameObject popupAct;

	/// <summary>
	/// Needs at least six entries, because changeKeyboardSelector indexes 0 to 5.
	/// </summary>
	public GameObject[] KeyboardSelectorLetters;
	public UILabel langueSelectorLabel;

	/// <summary>
	/// Shared between BounceShopLabel and UnBounceShopLabel, so the shrink runs on the same label
	/// the grow started on.
	/// </summary>
	private TweenScale shopTween;

	public GameObject musicSettings, soundSettings, musicPause, soundPause, tutoSettings;
	public UILabel achiev, leaderb, loginout;

	/// <summary>
	/// Login/logout confirmation popup; backButton destroys it.
	/// </summary>
	GameObject yesNoTemp;
	public GameObject googlePlus;

	/// <summary>
	/// True while the help panel replaces the shop, so backButton closes help first and stays in
	/// the shop.
	/// </summary>
	private bool onHelp = false;

	/// <summary>
	/// Shows "+1" over the shop panel for a 1 s timer; z = -30 places it in front of the panel's
	/// content.
	/// </summary>
	public void showPopupShopOK()
	{
		popupTemp = NGUITools.AddChild(PanelShop, messagePrefab);
		popupTemp.GetComponent<PopupMessage>().setMessage("+1");
		popupTemp.transform.localPosition = new Vector3(0, 0, -30);
		popupTemp.GetComponent<PopupMessage>().setTimer(1);
		popupTemp.GetComponent<PopupMessage>().show();
	}

	/// <summary>
	/// Same popup as showPopupShopOK, but with the localized not-enough text; tryBuy calls it when
	/// the price is above the coin total.
	/// </summary>
	public void showPopupShopNOK()
	{
		popupTemp = NGUITools.AddChild(PanelShop, messagePrefab);
		popupTemp.GetComponent<PopupMessage>().setMessage(TextManager_NotCollection.GetText("res_notenough"));
		popupTemp.transform.localPosition = new Vector3(0, 0, -30);
		popupTemp.GetComponent<PopupMessage>().setTimer(1);
		popupTemp.GetComponent<PopupMessage>().show();
	}

	/// <summary>
	/// Loads saved preferences before the music call and the later checkbox reads use them. It
	/// keeps the sign-in buttons hidden until showLeaderAchievPopup, turns on Escape handling, and
	/// builds Loader's bloom filter from file.
	/// </summary>
	void Start ()
    {
		btn_newsletter.gameObject.SetActive(false);
		Values.loadPlayersPref();
		PluginScript.Instance.showPromo();	
		PluginScript.Instance.startAsk4Rate();
		PluginScript.Instance.track("Home");
		PanelHome.SetActiveRecursively(true);

		btn_newsletter.gameObject.SetActive(false);
		btn_leaderboard.SetActive(false);
		btn_achievements.SetActive(false);
		btn_logout.SetActive(false);
		particleMaster.SetActive(false);
		homming = true;
		Loader.bloomFilter = Loader.bloomFromFile();

		

		SoundManager.Instance.playMusic(SoundType.backgroundMusic, 0);
		btnHide ();
	}

	/// <summary>
	/// Hides the ad banner while the list is open, and marks it open so Escape is ignored.
	/// </summary>
	void MMUSIAListOpen ()
	{
		ManagerVars.Instance.hidePub ();
		mmusiaIsOpen = true;
	}
	
	void MMUSIAListClose ()
	{
		// Home and Settings keep the ad hidden, matching switchDisplayThread, which never shows
		// ads on those two panels; the other panels get the ad back.
		if (PanelCurrent == enumAllPanels.Home || PanelCurrent == enumAllPanels.Settings) {
			Debug.Log ("MMUSIAListClose HomeCamera");
		} else {
			ManagerVars.Instance.showPub ();
		}
		mmusiaIsOpen = false;
	}

	/// <summary>
	/// True while the menu is active; hideForGameStart clears it and showForHomeEnter sets it. It
	/// gates Escape in Update and chooses between settings and pause checkboxes in changeMusicState
	/// and changeSoundState.
	/// </summary>
	private bool homming = true;
	void Update ()
	{
		if (homming == false)
		{
			return ;          
		}

		// Only Escape is handled here; on Android the system back key arrives as this key.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			if (mmusiaIsOpen) 
			{
				return ;
			}
			backButton();
		}
	}

	public void switchDisplay()
	{
		// Runs as a coroutine so the 0.1 s wait in switchDisplayThread can elapse without blocking
		// the frame.
		StartCoroutine("switchDisplayThread");
	}

	public void btnHide()
	{
	}

	/// <summary>
	/// Waits 0.1 s, resets all six panels to inactive, then activates and animates only the panel
	/// PanelCurrent names. Ads are first hidden and the default is set (1 for Quit, 0 elsewhere);
	/// they are shown again unless Values.shouldHidePub is true, and Home and Settings leave them
	/// hidden.
	/// </summary>
	IEnumerator switchDisplayThread()
	{
		yield return new WaitForSeconds(0.1f);
		// Read before the reset below, which would otherwise always give false. Example: when
		// arriving from Difficulty, PanelHome is inactive, so showMode(false) brings the mode
		// buttons up from y -450 instead of down from y 300.
		bool wasHome = PanelHome.activeSelf;
		PanelHome.SetActiveRecursively(false);
		PanelDifficulty.SetActiveRecursively(false);
		PanelModeSelect.SetActiveRecursively(false);
		PanelQuit.SetActiveRecursively(false);
		PanelSettings.SetActiveRecursively(false);
		PanelShop.SetActiveRecursively(false);

		PanelHome.SetActiveRecursively(false);

		switch (PanelCurrent)
		{
		case enumAllPanels.Home:
			{
				ManagerVars.Instance.hidePub ();
				// Re-hides the sign-in buttons, so a return to Home after the leaderAchiev overlay
				// shows only the main buttons.
				PanelHome.SetActiveRecursively(true);
				btn_newsletter.gameObject.SetActive(false);
				btn_leaderboard.SetActive(false);
				btn_achievements.SetActive(false);
				btn_logout.SetActive(false);
				btnHide();
				showHome();
			}
			break;
		case enumAllPanels.Difficulty:
			{
				ManagerVars.Instance.hidePub ();
				ManagerVars.Instance.changeDefaultPub(0);
				if (!Values.shouldHidePub()) {
					ManagerVars.Instance.showPub ();
				}
				PanelDifficulty.SetActiveRecursively(true);
				showDiff();
			}
			break;
		case enumAllPanels.ModeSelect:
			{
				ManagerVars.Instance.hidePub ();
				ManagerVars.Instance.changeDefaultPub(0);
				if (!Values.shouldHidePub()) {
					ManagerVars.Instance.showPub ();
				}
				PanelModeSelect.SetActiveRecursively(true);
				showMode(wasHome);
			}
			break;
		case enumAllPanels.Quit:
			{
				ManagerVars.Instance.hidePub ();
				ManagerVars.Instance.changeDefaultPub(1);
				if (!Values.shouldHidePub()) {
					ManagerVars.Instance.showPub ();
				}
				PanelQuit.SetActiveRecursively(true);
				showQuit();
			}
			break;
		case enumAllPanels.Settings:
			{
				ManagerVars.Instance.hidePub ();
				// Label and checkboxes are refreshed from Values before the panel becomes visible,
				// so it never shows stale settings.
				changeLangueSelector();
				changeCheckbox ();
				PanelSettings.SetActiveRecursively(true);
				showSettings();
	
			}
			break;
		case enumAllPanels.Shop:
			{				
				ManagerVars.Instance.hidePub ();
				ManagerVars.Instance.changeDefaultPub(0);
				if (!Values.shouldHidePub()) {
					ManagerVars.Instance.showPub ();
				}
				// PanelShop is not activated here: hideForShop scales the background up, and its
				// finish target hideForShopOver activates the shop.
				hideForShop();
			}
			break;
		// No panel is enabled, so after the reset above every panel stays hidden.
		case enumAllPanels.Statistiques:
			break;
		}
	}

	/// <summary>
	/// Back navigation: Home→Quit, Difficulty→ModeSelect, ModeSelect→Home, Quit→Home,
	/// Settings→Home, Shop→Home, Statistiques→Settings, leaderAchiev→Home, yesNoPopup→Home,
	/// aboutPopup→Settings. Cases that return hand the switch to a hide tween's finish target or
	/// handle it themselves; only Statistiques and yesNoPopup break out to the coroutine at the
	/// end.
	/// </summary>
	public void backButton()
	{
		// Help is a sub-view of the shop, so back only swaps help out and leaves PanelCurrent at
		// Shop.
		if (onHelp) {
			hideHelp();
			return;
		}

		// A destroyed Unity object tests false, so each popup is removed once, and immediately,
		// before the panel changes.
		if (popupAct) {
			DestroyImmediate(popupAct);
		}
		if (yesNoTemp){
			DestroyImmediate(yesNoTemp);
		}
		switch (PanelCurrent)
		{
		case enumAllPanels.Home:
			{
				// Called while PanelCurrent is still Home, because hideHome checks PanelCurrent
				// for the leaderAchiev case.
				hideHome(true);
				PanelCurrent = enumAllPanels.Quit;
			}
			return;
		case enumAllPanels.Difficulty:
			{
				
				// The state is set before the hide tween starts, so switchDisplayThread, run after
				// the tween, finds ModeSelect.
				PanelCurrent = enumAllPanels.ModeSelect;
				hideDiff(false);
			}
			return;
		case enumAllPanels.ModeSelect:
			{				
				PanelCurrent = enumAllPanels.Home;
				// back = true sends the mode buttons up to y 300, opposite to the drop toward
				// Difficulty.
				hideMode(false,true);
			}
			return;
		case enumAllPanels.Quit:
			{
				hideQuit();
				PanelCurrent = enumAllPanels.Home;
			}
			return;
		case enumAllPanels.Settings:
			{
				// After a language change, Loader and its bloom filter are rebuilt once on leaving
				// Settings. Clearing the flag keeps later exits from reloading.
				if (Values.languechanged)
				{
					Loader.Init();
					Loader.bloomFilter = Loader.bloomFromFile();
					Values.languechanged = false;
					
				}
				PanelCurrent = enumAllPanels.Home;
				hideSettings();
			}
			return;
		case enumAllPanels.Shop:
			{
				// The shop panel goes at once. IncrementalPusher is asked to push all, and
				// showForHomeEnter shrinks the background; its finish target showForHomeEnterOver
				// switches to Home.
				PanelShop.SetActiveRecursively(false);
				IncrementalPusher.Instance.RequestPushAllNow();
				PanelCurrent = enumAllPanels.Home;
				showForHomeEnter();
			}
			return;
		case enumAllPanels.Statistiques:
			{
				PanelCurrent =  enumAllPanels.Settings;
			}
			break;
		case enumAllPanels.leaderAchiev:
			{
				// Restores the main buttons and hides the sign-in buttons directly; no switch is
				// needed, since PanelHome is already active.
				PanelCurrent = enumAllPanels.Home;
				hideLeaderAchievPopup();
				return;
			}
		case enumAllPanels.yesNoPopup:
			{
				PanelCurrent = enumAllPanels.Home;
			}
			break;
		case enumAllPanels.aboutPopup:
			{
				// hideAbout sets PanelCurrent back to Settings itself.
				hideAbout();
				return;
			}
		}
		// Reached only from the Statistiques and yesNoPopup cases; every other case returns above.
		StartCoroutine("switchDisplayThread");
		
	}

	/// <summary>
	/// Parented to the mode panel with a 3 s timer. It is stored in popupAct, so back removes it if
	/// it is still open.
	/// </summary>
	public void showPopupMessageArcadeBlocked()
	{
		popupAct = NGUITools.AddChild(PanelModeSelect, PopupPrefab);
		popupAct.GetComponent<PopupMessage>().setMessage(TextManager_NotCollection.GetText("res_arcadeLocked"));
		popupAct.transform.localPosition = new Vector3(0, 0, -30);
		popupAct.GetComponent<PopupMessage>().setTimer(3);
		popupAct.GetComponent<PopupMessage>().show();
	}
	/// <summary>
	/// Does nothing while popupAct exists, so repeated taps give one popup. The text follows
	/// MessageToShow. No timer is set here, unlike the other popups.
	/// </summary>
	public void showPopupMessage()
	{
		if (popupAct == null) {
			popupAct = NGUITools.AddChild (PanelShop, PopupPrefab);
			switch (MessageToShow) {
			case enumAllMessages.Apparition:
				{
					popupAct.GetComponent<PopupMessage> ().setMessage (TextManager_NotCollection.GetText ("res_helpApparition"));
				}
				break;
			case enumAllMessages.Finnish:
				{
					popupAct.GetComponent<PopupMessage> ().setMessage (TextManager_NotCollection.GetText ("res_helpFinnish"));
				}
				break;
			case enumAllMessages.LettreMagique:
				{
					popupAct.GetComponent<PopupMessage> ().setMessage (TextManager_NotCollection.GetText ("res_helpLettreMagique"));
				}
				break;
			case enumAllMessages.Vanish:
				{
					popupAct.GetComponent<PopupMessage> ().setMessage (TextManager_NotCollection.GetText ("res_helpVanish"));
				}
				break;
			case enumAllMessages.Vision:
				{
					popupAct.GetComponent<PopupMessage> ().setMessage (TextManager_NotCollection.GetText ("res_helpVision"));
				}
				break;
			}
			popupAct.transform.localPosition = new Vector3 (0, 0, -30);
			popupAct.GetComponent<PopupMessage> ().show ();
		}
	}
	/// <summary>
	/// Leaves the menu for play. The logo rises to y 800, black fades in over 1 s, ads hide, and
	/// homming goes false. The background scales from 480×427.5 to 48000×42750, a factor of 100 on
	/// both axes, over 1 s, with hideForGameStartOver as the finish target.
	/// </summary>
	public void hideForGameStart()
	{
		Values.startTweenPosition(logo.gameObject, logo.transform.localPosition, new Vector3(logo.transform.localPosition.x, 800, logo.transform.localPosition.z), 0.5f, UITweener.Method.EaseIn);
		Values.startTweenAlpha(black,0,1,1,UITweener.Method.EaseIn);
		ManagerVars.Instance.hidePub ();
		homming = false;
		PanelDifficulty.SetActiveRecursively(false);
		Values.startTweenScale(bg_pyramide.gameObject, new Vector3(480,427.5f,1), new Vector3(48000,42750,1), 1f, UITweener.Method.EaseOut, Camera.main.gameObject, "hideForGameStartOver");
	}

	/// <summary>
	/// Runs once the zoom ends: in-game background on, black fades out, GameCamera.realStart begins
	/// play, and the particles start.
	/// </summary>
	public void hideForGameStartOver()
	{
		backgroundIG.SetActive(true);
		Values.startTweenAlpha(black,1,0,1,UITweener.Method.EaseIn);
		Camera.main.GetComponent<GameCamera>().realStart();
		particleMaster.SetActive(true);
		particleMaster.GetComponent<ParticleSystem>().Play();
	}

	/// <summary>
	/// Reverse of hideForGameStart. timeScale is reset to 1 in case play left it paused, Escape
	/// handling is re-enabled, and the background shrinks 48000→480 with showForHomeEnterOver as
	/// the finish target.
	/// </summary>
	public void showForHomeEnter()
	{
		particleMaster.SetActive(false);
		ManagerVars.Instance.hidePub ();
		Time.timeScale = 1.0f;
		homming = true;
		PanelCurrent = enumAllPanels.Home;	
		backgroundIG.SetActive(false);
		btn_leaderboard.SetActive(false);
		btn_achievements.SetActive(false);
		btn_logout.SetActive(false);
		Values.startTweenScale(bg_pyramide.gameObject, new Vector3(48000,42750,1), new Vector3(480,427.5f,1), 1f, UITweener.Method.EaseOut, Camera.main.gameObject, "showForHomeEnterOver");
	}

	public void showForHomeEnterOver()
	{
		// Set again just before switching, so switchDisplayThread takes the Home case even if the
		// state moved during the 1 s tween.
		PanelCurrent = enumAllPanels.Home;
		switchDisplay();
	}

	/// <summary>
	/// Shop entry. It applies the same ad rule as switchDisplayThread, hides Home, and zooms the
	/// background 100×; the finish target hideForShopOver shows the shop.
	/// </summary>
	public void hideForShop()
	{
		ManagerVars.Instance.hidePub ();
		ManagerVars.Instance.changeDefaultPub(0);
		if (!Values.shouldHidePub()) {
			ManagerVars.Instance.showPub ();
		}
		PanelHome.SetActiveRecursively(false);
		Values.startTweenScale(bg_pyramide.gameObject, new Vector3(480,427.5f,1), new Vector3(48000,42750,1), 1f, UITweener.Method.EaseOut, Camera.main.gameObject, "hideForShopOver");
	}

	/// <summary>
	/// Labels are filled from Values before the panel is activated.
	/// </summary>
	public void hideForShopOver()
	{
		showShopPannel();
		backgroundIG.SetActive(true);
		PanelShop.SetActiveRecursively(true);
	}

	/// <summary>
	/// Copies the first six entries of Values.getKeyboard() into the selector keys; the list is
	/// fetched again on each pass.
	/// </summary>
	public void changeKeyboardSelector()
	{
		for (int i = 0; i < 6; i++)
    	{
			KeyboardSelectorLetters[i].GetComponent<KeyScript>().letterLabel.text = Values.getKeyboard()[i];
		}
	}

	public void changeLangueSelector()
	{
		// Shows Values.langueSelected via ToString, then updates the keys to that language's
		// keyboard.
		langueSelectorLabel.text = Values.langueSelected.ToString();
		changeKeyboardSelector();
	}
	/// <summary>
	/// Mirrors Values into the settings checkboxes. The tutorial box is checked if either tutorial
	/// flag is on.
	/// </summary>
	public void changeCheckbox()
	{
		if(Values.musicEnabled)
		{
			musicSettings.GetComponent<UICheckbox>().isChecked = true;
		}
		else
		{
			musicSettings.GetComponent<UICheckbox>().isChecked = false;
		}
		if(Values.soundEnabled)
		{
			soundSettings.GetComponent<UICheckbox>().isChecked = true;
		}
		else
		{
			soundSettings.GetComponent<UICheckbox>().isChecked = false;
		}

		if (Values.showTuto || Values.showTutoArcade)
		{
			tutoSettings.GetComponent<UICheckbox>().isChecked = true;
		}
		else
		{
			tutoSettings.GetComponent<UICheckbox>().isChecked = false;
		}
	}

	/// <summary>
	/// Concatenating with "" turns each Values count into label text.
	/// </summary>
	public void showShopPannel()
	{			
		labelShopApparition.text = "" + Values.nbApparition;
		labelShopFinnish.text = "" + Values.nbFinnish;
		labelShopLettreMagique.text = "" + Values.nbLettreMagique;
		labelShopVansh.text = "" + Values.nbVanish;
		labelShopVision.text = "" + Values.nbVision;
		labelShopAllCoins.text = "" + Values.totalCoins;
	}

	/// <summary>
	/// BonusPrices is indexed by (int)bonus, so its order must match allBonusType. A price equal to
	/// the coin total is affordable: with 40 coins and a price of 40, totalCoins becomes 0 and the
	/// bonus count rises by 1. Otherwise nothing changes, and the not-enough popup and sound play.
	/// </summary>
	public void tryBuy(Values.allBonusType bonus)
	{
		if (Values.totalCoins >= Values.BonusPrices[(int)bonus])
		{
			// Called before the coins are deducted; Values.updateBonusBought decides what it
			// records.
			Values.updateBonusBought();
			Values.totalCoins -= Values.BonusPrices[(int)bonus];
			showPopupShopOK();
			switch (bonus)
			{
			case Values.allBonusType.LettreMagique:
				PluginScript.Instance.track("Shop/Buy/LettreMagique");
				Values.nbLettreMagique ++;
				break;
			case Values.allBonusType.Apparition:
				PluginScript.Instance.track("Shop/Buy/Apparition");
				Values.nbApparition ++;
				break;
			case Values.allBonusType.Finnish:
				PluginScript.Instance.track("Shop/Buy/Finnish");
				Values.nbFinnish ++;
				break;
			case Values.allBonusType.Vanish:
				PluginScript.Instance.track("Shop/Buy/Vanish");
				Values.nbVanish ++;
				break;
			case Values.allBonusType.Vision:
				PluginScript.Instance.track("Shop/Buy/Vision");
				Values.nbVision ++;
				break;
			}
			// Labels are not refreshed here; UnBounceShopLabel calls showShopPannel, so the new
			// count and coin total appear when the bounce is at full size.
			BounceShopLabel(bonus);
			SoundManager.Instance.playSound(SoundType.achatBonus);
			// Cloud push comes after the count and coins are both updated, so the saved state
			// includes this purchase.
			ManagerVars.instance.pushToCloud();
		}
		else
		{
			showPopupShopNOK();
			SoundManager.Instance.playSound(SoundType.nogolds);
		}

	}

	public void updateCoins()
	{
	}

	/// <summary>
	/// Picks the tween on the bought bonus's label and scales it 30→60 over 0.2 s.
	/// UnBounceShopLabel is named as its finish callback. Reset() before enabling restarts the
	/// tween from the new "from" value even if it ran before.
	/// </summary>
	public void BounceShopLabel(Values.allBonusType bonus)
	{
		shopTween = null;
		switch (bonus)
		{

		case Values.allBonusType.LettreMagique:
			shopTween = labelShopLettreMagique.GetComponent<TweenScale>();
			break;
		case Values.allBonusType.Apparition:
			shopTween = labelShopApparition.GetComponent<TweenScale>();
			break;
		case Values.allBonusType.Finnish:
			shopTween = labelShopFinnish.GetComponent<TweenScale>();
			break;
		case Values.allBonusType.Vanish:
			shopTween = labelShopVansh.GetComponent<TweenScale>();
			break;
		case Values.allBonusType.Vision:
			shopTween = labelShopVision.GetComponent<TweenScale>();
			break;
		}
		// With an allBonusType value outside the five cases, shopTween stays null here.
		shopTween.from = new Vector3(30,30,1);
		shopTween.to = new Vector3(60,60,1);
		shopTween.callWhenFinished = "UnBounceShopLabel";
		shopTween.duration = 0.2f;
		shopTween.Reset();
		shopTween.enabled = true;
	}
	
	/// <summary>
	/// Refreshes the shop labels, then plays the same 0.2 s tween in reverse, 60→30, back to rest
	/// size.
	/// </summary>
	public void UnBounceShopLabel()
	{
		showShopPannel ();
		shopTween.to = new Vector3(30,30,1);
		shopTween.from = new Vector3(60,60,1);
		// Cleared so that finishing the shrink does not call UnBounceShopLabel again and loop the
		// bounce.
		shopTween.callWhenFinished = "";
		shopTween.duration = 0.2f;
		shopTween.Reset();
		shopTween.enabled = true;
	}

	/// <summary>
	/// Reads the settings checkbox while in the menu and the pause checkbox during play, logging a
	/// matching analytics event. It then starts or stops background music and saves the preference.
	/// </summary>
	public void changeMusicState()
	{
		bool musicOn = false;
		if (homming)
		{
			musicOn = musicSettings.GetComponent<UICheckbox>().isChecked;
			if (musicOn == true)
			{
				PluginScript.Instance.track("Settings/MusicOn");
			}
			else
			{
				PluginScript.Instance.track("Settings/MusicOff");
			}
		}
		else
		{
			musicOn = musicPause.GetComponent<UICheckbox>().isChecked;
			if (musicOn == true)
			{
				PluginScript.Instance.track("Pause/MusicOn");
			}
			else
			{
				PluginScript.Instance.track("Pause/MusicOff");
			}
		}

		
		if (musicOn)
		{
			Values.musicEnabled = true;
			SoundManager.Instance.playMusic(SoundType.backgroundMusic, 0);
		}
		else
		{
			Values.musicEnabled = false;
			SoundManager.Instance.stopMusic(0);
		}
		Values.savePlayersPref();
	}

	/// <summary>
	/// Same checkbox choice as changeMusicState. It only stores and saves the flag, then plays a
	/// click.
	/// </summary>
	public void changeSoundState()
	{
		bool soundOn = false;
		if (homming)
		{
			soundOn = soundSettings.GetComponent<UICheckbox>().isChecked;
			if (soundOn == true)
			{
				PluginScript.Instance.track("Settings/SoundOn");
			}
			else
			{
				PluginScript.Instance.track("Settings/SoundOff");
			}
		}
		else
		{
			soundOn = soundPause.GetComponent<UICheckbox>().isChecked;
			if (soundOn == true)
			{
				PluginScript.Instance.track("Pause/SoundOn");
			}
			else
			{
				PluginScript.Instance.track("Pause/SoundOff");
			}
		}
		
		
		if (soundOn)
		{
			Values.soundEnabled = true;
		}
		else
		{
			Values.soundEnabled = false;
		}
		Values.savePlayersPref();
		SoundManager.Instance.playSound(SoundType.buttonClick);
	}

	/// <summary>
	/// Unchecking turns both tutorials off and also sets arcadeLocked false; checking turns both
	/// tutorials on without relocking arcade. Nothing is saved here.
	/// </summary>
	public void changeTutoStep()
	{
		if (tutoSettings.GetComponent<UICheckbox>().isChecked)
		{
			Values.showTuto = true;
			Values.showTutoArcade = true;
		}
		else
		{
			Values.showTuto = false;
			Values.showTutoArcade = false;
			Values.arcadeLocked = false;
		}
	}

	/// <summary>
	/// Replaces the main buttons with the sign-in overlay: achievements at y 40, leaderboard at
	/// -70, logout at -180. The coroutine then colours them for the current sign-in state.
	/// </summary>
	public void showLeaderAchievPopup()
	{
		PanelCurrent = enumAllPanels.leaderAchiev;
		btn_shop.SetActive(false);
		btn_play.SetActive(false);
		btn_moreGames.SetActive(false);
		btn_leaderboard.SetActive(true);
		btn_leaderboard.transform.localPosition = new Vector3(0, -70, 0);
		btn_achievements.SetActive(true);
		btn_achievements.transform.localPosition = new Vector3(0, 40, 0);
		btn_logout.SetActive(true);
		btn_logout.transform.localPosition = new Vector3(0, -180, 0);
		StartCoroutine("leaderAchievColorChange");
	}

	/// <summary>
	/// Only toggles buttons; backButton sets PanelCurrent back to Home.
	/// </summary>
	public void hideLeaderAchievPopup()
	{
		btn_shop.SetActive(true);
		btn_play.SetActive(true);
		btn_moreGames.SetActive(true);
		btn_leaderboard.SetActive(false);
		btn_achievements.SetActive(false);
		btn_logout.SetActive(false);
	}

	/// <summary>
	/// On resume, while the sign-in overlay is open, it restyles the buttons if the player is
	/// signed out but the leaderboard collider is still enabled. The double isSignedIn test reduces
	/// to exactly that case. Amazon builds skip this entirely.
	/// </summary>
	void OnApplicationPause( bool pause )
	{
		if(AndroidPlugin.Core.IsAmazon())
		{
			return;
		}
		if (!pause) {
			if (PanelCurrent == enumAllPanels.leaderAchiev) {
				if (!PluginScript.Instance.isSignedIn () && PluginScript.Instance.isSignedIn () != btn_leaderboard.GetComponent<BoxCollider>().enabled) {
					waitforleaderAchievColorChange ();
				}
			}
		}
	}

	public void waitforleaderAchievColorChange()
	{
		StartCoroutine("leaderAchievColorChange");
	}

	/// <summary>
	/// The tiny wait pushes the check to a later frame. Signed out: leaderboard and achievements
	/// lose their colliders, their labels turn grey (128/255 ≈ 0.5 per channel), and the third
	/// button reads login. Signed in: colliders back on, a brown label colour (40/255, 22/255, 0),
	/// and logout.
	/// </summary>
	public IEnumerator leaderAchievColorChange()
	{
		yield return new WaitForSeconds(0.001f);
		if (!PluginScript.Instance.isSignedIn()) {
			btn_leaderboard.GetComponent<BoxCollider>().enabled = false;
			btn_leaderboard.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(128.0f / 255.0f, 128.0f / 255.0f, 128.0f / 255.0f);
			btn_achievements.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(128.0f / 255.0f, 128.0f / 255.0f, 128.0f / 255.0f);
			btn_achievements.GetComponent<BoxCollider>().enabled = false;
			
			btn_logout.transform.FindChild ("Label").GetComponent<UILabel> ().text = TextManager_NotCollection.GetText ("res_login");
		} else {
			btn_leaderboard.GetComponent<BoxCollider>().enabled = true;
			btn_leaderboard.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(40.0f / 255.0f, 22.0f / 255.0f, 0);
			btn_achievements.GetComponent<BoxCollider>().enabled = true;
			btn_achievements.transform.FindChild("Label").GetComponent<UILabel>().color = new Color(40.0f / 255.0f, 22.0f / 255.0f, 0);
			btn_logout.transform.FindChild ("Label").GetComponent<UILabel> ().text = TextManager_NotCollection.GetText ("res_logout");
		}
	}
	/// <summary>
	/// Builds the confirmation popup under PanelHome and hides the main buttons. The yesNoPopup
	/// state makes back go Home through switchDisplayThread, which reactivates them.
	/// </summary>
	public void showPopupLogin()
	{
		PanelCurrent = enumAllPanels.yesNoPopup;
		yesNoTemp = NGUITools.AddChild(PanelHome, yesNorefab);
		yesNoTemp.transform.localPosition = new Vector3(0, 0, -30);
		btn_shop.SetActive(false);
		btn_play.SetActive(false);
		btn_moreGames.SetActive(false);

		yesNoTemp.transform.FindChild("Label").GetComponent<UILabel>().text = TextManager_NotCollection.GetText("res_login");
	}

	public void showPopupLogout()
	{
		PanelCurrent = enumAllPanels.yesNoPopup;
		yesNoTemp = NGUITools.AddChild(PanelHome, yesNorefab);
		yesNoTemp.transform.localPosition = new Vector3(0, 0, -30);
		btn_shop.SetActive(false);
		btn_play.SetActive(false);
		btn_moreGames.SetActive(false);

		yesNoTemp.transform.FindChild("Label").GetComponent<UILabel>().text = TextManager_NotCollection.GetText("res_logout");
	}

	/// <summary>
	/// Toggles sign-in, logging out if signed in and in otherwise, then closes the popup through
	/// backButton.
	/// </summary>
	public void yesPopup()
	{
		if (PluginScript.Instance.isSignedIn())
		{
			PluginScript.Instance.GPGSLogout();
			backButton();
		}
		else
		{
			PluginScript.Instance.GPGSLogin();
			backButton();
		}
	}

	public void noPopup()
	{
		backButton();
	}
	public void gamecenterLoggedIn()
	{
	}

	/// <summary>
	/// The leaderboard and play tweens name switchDisplayThread as finish target. In the
	/// leaderAchiev state, the sign-in buttons slide off to x ±550. withLogo sends the logo to y
	/// 800 and the main buttons up to y 300; without it they drop to y -450. The bottom row drops
	/// to y -490.
	/// </summary>
	public void hideHome(bool withLogo)
	{
		if (PanelCurrent == enumAllPanels.leaderAchiev) {
			Values.startTweenPosition(btn_leaderboard.gameObject, btn_leaderboard.transform.localPosition, new Vector3(550, btn_leaderboard.transform.localPosition.y, btn_leaderboard.transform.localPosition.z), 1f, UITweener.Method.BounceIn, Camera.main.gameObject, "switchDisplayThread");
			Values.startTweenPosition(btn_achievements.gameObject, btn_achievements.transform.localPosition, new Vector3(-550, btn_achievements.transform.localPosition.y, btn_achievements.transform.localPosition.z), 1f, UITweener.Method.BounceIn);
			Values.startTweenPosition(btn_logout.gameObject, btn_logout.transform.localPosition, new Vector3(-550, btn_logout.transform.localPosition.y, btn_logout.transform.localPosition.z), 1f, UITweener.Method.BounceIn);

		}if (withLogo == true)
		{		

			Values.startTweenPosition(logo.gameObject, logo.transform.localPosition, new Vector3(logo.transform.localPosition.x, 800, logo.transform.localPosition.z), 0.5f, UITweener.Method.EaseIn);

			Values.startTweenPosition(btn_play.gameObject, btn_play.transform.localPosition, new Vector3(0, 300, btn_play.transform.localPosition.z), 1f, UITweener.Method.EaseOut, Camera.main.gameObject, "switchDisplayThread");
			Values.startTweenPosition(btn_moreGames.gameObject, btn_moreGames.transform.localPosition, new Vector3(0, 300, btn_moreGames.transform.localPosition.z), 1.3f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_shop.gameObject, btn_shop.transform.localPosition, new Vector3(0, 300, btn_shop.transform.localPosition.z), 1.15f, UITweener.Method.EaseOut);

		}
		else
		{
			Values.startTweenPosition(btn_play.gameObject, btn_play.transform.localPosition, new Vector3(0, -450, btn_play.transform.localPosition.z), 1.3f, UITweener.Method.EaseIn, Camera.main.gameObject, "switchDisplayThread");
			Values.startTweenPosition(btn_moreGames.gameObject, btn_moreGames.transform.localPosition, new Vector3(0, -450, btn_moreGames.transform.localPosition.z), 1f, UITweener.Method.EaseIn);
			Values.startTweenPosition(btn_shop.gameObject, btn_shop.transform.localPosition, new Vector3(0, -450, btn_shop.transform.localPosition.z), 1.15f, UITweener.Method.EaseIn);

		}
		Values.startTweenAlpha(btn_play.gameObject,1,0,1,UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_moreGames.gameObject,1,0,1.3f,UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_shop.gameObject,1,0,1.15f,UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_play.transform.FindChild("Label").gameObject,1,0,1,UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_moreGames.transform.FindChild("Label").gameObject,1,0,1.3f,UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_shop.transform.FindChild("Label").gameObject,1,0,1.15f,UITweener.Method.EaseOut);
		Values.startTweenPosition(btn_appOfDay.gameObject, btn_appOfDay.transform.localPosition, new Vector3(btn_appOfDay.transform.localPosition.x, -490, btn_appOfDay.transform.localPosition.z), 1f, UITweener.Method.BounceIn);
		Values.startTweenPosition(btn_facebook.gameObject, btn_facebook.transform.localPosition, new Vector3(btn_facebook.transform.localPosition.x, -490, btn_facebook.transform.localPosition.z), 1.3f, UITweener.Method.BounceIn);
		Values.startTweenPosition(btn_gamecenter.gameObject, btn_gamecenter.transform.localPosition, new Vector3(btn_gamecenter.transform.localPosition.x, -490, btn_gamecenter.transform.localPosition.z), 1.5f, UITweener.Method.BounceIn);
		Values.startTweenPosition(btn_newsletter.gameObject, btn_newsletter.transform.localPosition, new Vector3(btn_newsletter.transform.localPosition.x, -490, btn_newsletter.transform.localPosition.z), 1.5f, UITweener.Method.BounceIn);
		Values.startTweenPosition(btn_share.gameObject, btn_share.transform.localPosition, new Vector3(btn_share.transform.localPosition.x, -490, btn_share.transform.localPosition.z), 1.4f, UITweener.Method.BounceIn);
		Values.startTweenPosition(btn_settings.gameObject, btn_settings.transform.localPosition, new Vector3(btn_settings.transform.localPosition.x, -490, btn_settings.transform.localPosition.z), 1.2f, UITweener.Method.BounceIn);
	}

	/// <summary>
	/// Mirror of hideHome, with the logo to y 230 and main buttons to y 5, -132 and -240. The
	/// logo's active state picks which button arrives first (play 1 s or 1.3 s). It is read before
	/// the logo is enabled below, so after showQuit hid it the swapped timings apply.
	/// </summary>
	public void showHome()
	{
		Values.startTweenPosition(logo.gameObject, logo.transform.localPosition, new Vector3(logo.transform.localPosition.x, 230, logo.transform.localPosition.z), 1f, UITweener.Method.BounceIn);
		if (logo.gameObject.activeSelf)
		{
			
			Values.startTweenPosition(btn_play.gameObject, btn_play.transform.localPosition, new Vector3(0, 5, btn_play.transform.localPosition.z), 1f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_moreGames.gameObject, btn_moreGames.transform.localPosition, new Vector3(0, -240, btn_moreGames.transform.localPosition.z), 1.3f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_shop.gameObject, btn_shop.transform.localPosition, new Vector3(0, -132, btn_shop.transform.localPosition.z), 1.15f, UITweener.Method.EaseOut);
			
		}
		else
		{
			Values.startTweenPosition(btn_play.gameObject, btn_play.transform.localPosition, new Vector3(0, 5, btn_play.transform.localPosition.z), 1.3f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_moreGames.gameObject, btn_moreGames.transform.localPosition, new Vector3(0, -240, btn_moreGames.transform.localPosition.z), 1f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_shop.gameObject, btn_shop.transform.localPosition, new Vector3(0, -132, btn_shop.transform.localPosition.z), 1.15f, UITweener.Method.EaseOut);
			
		}
		Values.startTweenAlpha(btn_play.gameObject,0,1,1,UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_moreGames.gameObject,0,1,1.3f,UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_shop.gameObject,0,1,1.15f,UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_play.transform.FindChild("Label").gameObject,0,1,1,UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_moreGames.transform.FindChild("Label").gameObject,0,1,1.3f,UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_shop.transform.FindChild("Label").gameObject,0,1,1.15f,UITweener.Method.EaseOut);
		Values.startTweenPosition(btn_appOfDay.gameObject, btn_appOfDay.transform.localPosition, new Vector3(btn_appOfDay.transform.localPosition.x, -357.5f, btn_appOfDay.transform.localPosition.z), 1f, UITweener.Method.BounceIn);
		Values.startTweenPosition(btn_facebook.gameObject, btn_facebook.transform.localPosition, new Vector3(btn_facebook.transform.localPosition.x, -357.5f, btn_facebook.transform.localPosition.z), 1.3f, UITweener.Method.BounceIn);
		Values.startTweenPosition(btn_gamecenter.gameObject, btn_gamecenter.transform.localPosition, new Vector3(btn_gamecenter.transform.localPosition.x, -357.5f, btn_gamecenter.transform.localPosition.z), 1.5f, UITweener.Method.BounceIn);
		Values.startTweenPosition(btn_newsletter.gameObject, btn_newsletter.transform.localPosition, new Vector3(btn_newsletter.transform.localPosition.x, -357.5f, btn_newsletter.transform.localPosition.z), 1.5f, UITweener.Method.BounceIn);
		// Unlike its neighbours, share always restarts from y -490 rather than from its current
		// position.
		Values.startTweenPosition(btn_share.gameObject, new Vector3(btn_share.transform.localPosition.x, -490, btn_share.transform.localPosition.z), new Vector3(btn_share.transform.localPosition.x, -357, btn_share.transform.localPosition.z), 1.4f, UITweener.Method.BounceIn);
		Values.startTweenPosition(btn_settings.gameObject, btn_settings.transform.localPosition, new Vector3(btn_settings.transform.localPosition.x, -357.5f, btn_settings.transform.localPosition.z), 1.2f, UITweener.Method.BounceIn);
		logo.gameObject.SetActive(true);
	}

	/// <summary>
	/// Fades the quit panel in over 0.5 s and hides the logo; showHome turns it back on.
	/// </summary>
	public void showQuit()
	{
		Values.startTweenAlpha(PanelQuit.gameObject, 0, 1, 0.5f, UITweener.Method.Linear);
		logo.gameObject.SetActive(false);
	}

	public void hideQuit()
	{
		Values.startTweenAlpha(PanelQuit.gameObject, 1, 0, 0.5f, UITweener.Method.Linear, Camera.main.gameObject, "switchDisplayThread");
	}

	/// <summary>
	/// fromHome makes the buttons fall from y 300; otherwise they rise from y -450. Targets are
	/// classic 0, arcade -100 and modeShop -200.
	/// </summary>
	public void showMode(bool fromHome)
	{
		PanelModeSelect.SetActive(true);
		if (fromHome == true)
		{
			Values.startTweenPosition(btn_classic.gameObject, new Vector3(0, 300, btn_classic.transform.localPosition.z), new Vector3(0, 0, btn_classic.transform.localPosition.z), 1f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_modeShop.gameObject, new Vector3(0, 300, btn_modeShop.transform.localPosition.z), new Vector3(0, -200, btn_modeShop.transform.localPosition.z), 1.3f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_arcade.gameObject, new Vector3(0, 300, btn_arcade.transform.localPosition.z), new Vector3(0, -100, btn_arcade.transform.localPosition.z), 1.15f, UITweener.Method.EaseOut);
		}
		else
		{
			Values.startTweenPosition(btn_classic.gameObject, new Vector3(0, -450, btn_classic.transform.localPosition.z), new Vector3(0, 0, btn_classic.transform.localPosition.z), 1f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_modeShop.gameObject, new Vector3(0, -450, btn_modeShop.transform.localPosition.z), new Vector3(0, -200, btn_modeShop.transform.localPosition.z), 1.3f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_arcade.gameObject, new Vector3(0, -450, btn_arcade.transform.localPosition.z), new Vector3(0, -100, btn_arcade.transform.localPosition.z), 1.15f, UITweener.Method.EaseOut);
		}

		Values.startTweenAlpha(btn_classic.gameObject, 0, 1, 1f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_modeShop.gameObject, 0, 1, 1.3f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_arcade.gameObject, 0, 1, 1.15f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_classic.transform.FindChild("Label").gameObject, 0, 1, 1f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_modeShop.transform.FindChild("Label").gameObject, 0, 1, 1.3f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_arcade.transform.FindChild("Label").gameObject, 0, 1, 1.15f, UITweener.Method.EaseOut);
	}

	/// <summary>
	/// back sends the buttons up to y 300, toward Home; otherwise they drop to -450. Only the 1 s
	/// alpha fade on btn_classic carries switchDisplayThread as finish target.
	/// </summary>
	public void hideMode(bool withLogo, bool back = false)
	{
		if (back)
		{
			Values.startTweenPosition(btn_classic.gameObject, btn_classic.transform.localPosition, new Vector3(0, 300, btn_classic.transform.localPosition.z), 1f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_modeShop.gameObject, btn_modeShop.transform.localPosition, new Vector3(0, 300, btn_modeShop.transform.localPosition.z), 1.3f, UITweener.Method.EaseOut);
			Values.startTweenPosition(btn_arcade.gameObject, btn_arcade.transform.localPosition, new Vector3(0, 300, btn_arcade.transform.localPosition.z), 1.15f, UITweener.Method.EaseOut);
		}
		else
		{
			Values.startTweenPosition(btn_classic.gameObject, btn_classic.transform.localPosition, new Vector3(0, -450, btn_classic.transform.localPosition.z), 1.3f, UITweener.Method.EaseIn);
			Values.startTweenPosition(btn_modeShop.gameObject, btn_modeShop.transform.localPosition, new Vector3(0, -450, btn_modeShop.transform.localPosition.z), 1f, UITweener.Method.EaseIn);
			Values.startTweenPosition(btn_arcade.gameObject, btn_arcade.transform.localPosition, new Vector3(0, -450, btn_arcade.transform.localPosition.z), 1.15f, UITweener.Method.EaseIn);
		}
		Values.startTweenAlpha(btn_classic.gameObject, 1, 0, 1f, UITweener.Method.EaseOut, Camera.main.gameObject, "switchDisplayThread");
		Values.startTweenAlpha(btn_modeShop.gameObject, 1, 0, 1.3f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_arcade.gameObject, 1, 0, 1.15f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_classic.transform.FindChild("Label").gameObject, 1, 0, 1f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_modeShop.transform.FindChild("Label").gameObject, 1, 0, 1.3f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_arcade.transform.FindChild("Label").gameObject, 1, 0, 1.15f, UITweener.Method.EaseOut);
		if (withLogo)
		{

			Values.startTweenPosition(logo.gameObject, logo.transform.localPosition, new Vector3(logo.transform.localPosition.x, 800, logo.transform.localPosition.z), 0.5f, UITweener.Method.EaseIn);
		}
	}

	/// <summary>
	/// Difficulty buttons fall from y 300 into a column 100 units apart (25, -75, -175, -275),
	/// staggered 1 s to 1.45 s.
	/// </summary>
	public void showDiff()
	{
		Values.startTweenPosition(btn_kid.gameObject, new Vector3(0, 300, btn_kid.transform.localPosition.z), new Vector3(0, 25, btn_kid.transform.localPosition.z), 1f, UITweener.Method.EaseOut);
		Values.startTweenPosition(btn_easy.gameObject, new Vector3(0, 300, btn_easy.transform.localPosition.z), new Vector3(0, -75, btn_easy.transform.localPosition.z), 1.15f, UITweener.Method.EaseOut);
		Values.startTweenPosition(btn_normal.gameObject, new Vector3(0, 300, btn_normal.transform.localPosition.z), new Vector3(0, -175, btn_normal.transform.localPosition.z), 1.3f, UITweener.Method.EaseOut);
		Values.startTweenPosition(btn_hard.gameObject, new Vector3(0, 300, btn_hard.transform.localPosition.z), new Vector3(0, -275, btn_hard.transform.localPosition.z), 1.45f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_kid.gameObject, 0, 1, 1f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_easy.gameObject, 0, 1, 1.3f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_normal.gameObject, 0, 1, 1.15f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_hard.gameObject, 0, 1, 1.15f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_kid.transform.FindChild("Label").gameObject, 0, 1, 1f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_easy.transform.FindChild("Label").gameObject, 0, 1, 1.3f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_normal.transform.FindChild("Label").gameObject, 0, 1, 1.15f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_hard.transform.FindChild("Label").gameObject, 0, 1, 1.15f, UITweener.Method.EaseOut);
	}

	/// <summary>
	/// Reverse of showDiff. The 1 s kid tween carries switchDisplayThread as finish target; the
	/// longer tweens may still be running when it fires.
	/// </summary>
	public void hideDiff(bool withLogo)
	{
		Values.startTweenPosition(btn_kid.gameObject, btn_kid.transform.localPosition, new Vector3(0, 300, btn_kid.transform.localPosition.z), 1f, UITweener.Method.EaseOut, Camera.main.gameObject, "switchDisplayThread");
		Values.startTweenPosition(btn_easy.gameObject, btn_easy.transform.localPosition, new Vector3(0, 300, btn_easy.transform.localPosition.z), 1.15f, UITweener.Method.EaseOut);
		Values.startTweenPosition(btn_normal.gameObject, btn_normal.transform.localPosition, new Vector3(0, 300, btn_normal.transform.localPosition.z), 1.3f, UITweener.Method.EaseOut);
		Values.startTweenPosition(btn_hard.gameObject, btn_hard.transform.localPosition, new Vector3(0, 300, btn_hard.transform.localPosition.z), 1.45f, UITweener.Method.EaseOut);

		Values.startTweenAlpha(btn_kid.gameObject, 1, 0, 1f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_easy.gameObject, 1, 0, 1.3f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_normal.gameObject, 1, 0, 1.15f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_hard.gameObject, 1, 0, 1.15f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_kid.transform.FindChild("Label").gameObject, 1, 0, 1f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_easy.transform.FindChild("Label").gameObject, 1, 0, 1.3f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_normal.transform.FindChild("Label").gameObject, 1, 0, 1.15f, UITweener.Method.EaseOut);
		Values.startTweenAlpha(btn_hard.transform.FindChild("Label").gameObject, 1, 0, 1.15f, UITweener.Method.EaseOut);
		if (withLogo)
		{
			
			Values.startTweenPosition(logo.gameObject, logo.transform.localPosition, new Vector3(logo.transform.localPosition.x, 800, logo.transform.localPosition.z), 0.5f, UITweener.Method.EaseIn);
		}
	}

	public void showSettings()
	{
		// The 0.5 s linear fade-in matches hideSettings, whose fade-out carries
		// switchDisplayThread as finish target.
		Values.startTweenAlpha(PanelSettings.gameObject, 0, 1, 0.5f, UITweener.Method.Linear);
	}

	public void hideSettings()
	{
		Values.startTweenAlpha(PanelSettings.gameObject, 1, 0, 0.5f, UITweener.Method.Linear, Camera.main.gameObject, "switchDisplayThread");
	}

	/// <summary>
	/// Swaps the shop for help without changing PanelCurrent; onHelp routes the next back press to
	/// hideHelp.
	/// </summary>
	public void showHelp() {
		onHelp = true;
		PanelShop.SetActive(false);
		PanelHelp.SetActive(true);
	}

	public void hideHelp() {
		onHelp = false;
		PanelShop.SetActive(true);
		PanelHelp.SetActive(false);
	}

	/// <summary>
	/// The aboutPopup state makes back call hideAbout, which returns to Settings.
	/// </summary>
	public void showAbout()
	{
		PanelCurrent = enumAllPanels.aboutPopup;
		PanelSettings.SetActive(false);
		aboutPopup.SetActive(true);
	}

	public void hideAbout()
	{
		PanelCurrent = enumAllPanels.Settings;
		PanelSettings.SetActive(true);
		aboutPopup.SetActive(false);
	}
	
}
