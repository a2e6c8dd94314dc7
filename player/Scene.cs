// The host's part: builds in code the object graph of the game's scene, under an inactive root,
// then activates it as a scene load does.
using System;
using System.Collections.Generic;
using UnityEngine;
using ButtonType = InGameGUIButton.enumButtonType;

/// <summary>
/// Builds every object the game's scripts reach through fields, and wires them into those fields.
/// All the building happens under one inactive root, so no script's Awake runs before its
/// references are in place.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Set by Build before any helper that reads it, namely ShopLabel, Message and the tween
    /// receivers in BuildGame. Called before that point, those helpers would wire a null receiver
    /// or target.
    /// </summary>
    static GameObject camera;

    /// <summary>Unloads everything, builds the scene and activates it (Awake); Start runs on the
    /// first frame.</summary>
    public static GameObject Build()
    {
        // Runs before any object is created, so the new scene is built on nothing that is left
        // over from an earlier Build.
        EngineHost.UnloadAll();
        GameObject root = new GameObject("Scene");
        // Unity runs Awake only when an object becomes active in the hierarchy. Keeping the root
        // off until the last step means every field below is set before any script wakes, as in a
        // loaded scene.
        root.SetActive(false);

        // The camera carries the home, game and good-job scripts. It is also the object that tween
        // callbacks and button messages are sent to.
        camera = Go("Main Camera", root);
        camera.AddComponent<Camera>();
        HomeCamera home = camera.AddComponent<HomeCamera>();
        GameCamera game = camera.AddComponent<GameCamera>();
        GoodJob goodJob = camera.AddComponent<GoodJob>();
        camera.AddComponent<CameraRatio>();

        GameObject prefabs = Go("Prefabs", root);
        // Templates stay inactive. Player.Find stops at any object whose activeSelf is false, so
        // nothing under Prefabs is ever found or tapped, and no template runs a script of its own.
        prefabs.SetActive(false);
        BuildManagers(root, prefabs);
        GameObject key = Key("keyPrefab", prefabs);
        // Added through Add so the tween starts disabled, like the ones Go creates.
        Add<TweenAlpha>(key);
        // One popup template is given to both the home and game scripts, under two field names
        // each: PopupPrefab/messagePrefab and popupPrefab/messagePrefab.
        GameObject popup = Go("popupPrefab", prefabs);
        PopupMessage message = popup.AddComponent<PopupMessage>();
        message.label = Go("label", popup).AddComponent<UILabel>();
        message.sprite = Go("sprite", popup).AddComponent<UISprite>();
        GameObject yesNo = Go("yesNoPrefab", prefabs);
        Go("Label", yesNo).AddComponent<UILabel>();
        Button("yesPopup", yesNo, ButtonType.yesPopup);
        Button("noPopup", yesNo, ButtonType.noPopup);

        GameObject ui = Go("UI", root);
        // Go disables its TweenPosition at creation, and the UISprite is added afterwards on the
        // same object.
        home.logo = Go("logo", ui, typeof(TweenPosition)).AddComponent<UISprite>();
        home.bg_pyramide = Go("bg_pyramide", ui, typeof(TweenScale)).AddComponent<UITexture>();
        home.bg_pyramide.transform.localScale = new Vector3(480, 427.5f, 1);
        home.particleMaster = Go("particleMaster", ui, typeof(ParticleSystem));
        home.backgroundIG = Go("backgroundIG", ui);
        home.backgroundIG.SetActive(false);
        home.black = Go("black", ui);
        // Starts fully transparent, so the black cover hides nothing until something changes its
        // alpha.
        home.black.AddComponent<UITexture>().alpha = 0;
        Add<TweenAlpha>(home.black);
        home.PopupPrefab = popup;
        home.messagePrefab = popup;
        home.yesNorefab = yesNo;

        // The only panel created active, which is why Player.Start finds the home screen up after
        // its one second.
        home.PanelHome = Panel("PanelHome", ui, true);
        home.btn_play = MenuButton("btn_play", home.PanelHome, ButtonType.Play, "res_play");
        home.btn_shop = MenuButton("btn_shop", home.PanelHome, ButtonType.Shop, "res_shop");
        home.btn_moreGames = MenuButton("btn_moreGames", home.PanelHome, ButtonType.MoreGames, "res_moregames");
        home.btn_appOfDay = Go("btn_appOfDay", home.PanelHome, typeof(TweenPosition));
        home.btn_facebook = Button("btn_facebook", home.PanelHome, ButtonType.Facebook, typeof(TweenPosition));
        home.btn_gamecenter = Button("btn_gamecenter", home.PanelHome, ButtonType.GameCenter, typeof(TweenPosition));
        home.btn_share = Button("btn_share", home.PanelHome, ButtonType.Share, typeof(TweenPosition));
        home.btn_settings = Button("btn_settings", home.PanelHome, ButtonType.Settings, typeof(TweenPosition));
        home.btn_newsletter = Button("btn_newsletter", home.PanelHome, ButtonType.newsletter, typeof(TweenPosition));
        home.btn_leaderboard = Button("btn_leaderboard", home.PanelHome, ButtonType.leaderboard, typeof(TweenPosition));
        // The label's text starts as the resource key, and the label carries
        // UILabelTranslation_NotCollection.
        Label("Label", home.btn_leaderboard, "res_leaderboard");
        home.btn_achievements = Button("btn_achievements", home.PanelHome, ButtonType.achievements, typeof(TweenPosition));
        Label("Label", home.btn_achievements, "res_achievements");
        home.btn_logout = Button("btn_logout", home.PanelHome, ButtonType.logout, typeof(TweenPosition));
        Label("Label", home.btn_logout, "res_logout");
        home.googlePlus = Button("googlePlus", home.PanelHome, ButtonType.googlePlus);
        Button("news", home.PanelHome, ButtonType.news);

        home.PanelModeSelect = Panel("PanelModeSelect", ui, false);
        home.btn_classic = MenuButton("btn_classic", home.PanelModeSelect, ButtonType.Classic, "res_classic");
        home.btn_arcade = MenuButton("btn_arcade", home.PanelModeSelect, ButtonType.Arcade, "res_arcade");
        home.btn_modeShop = MenuButton("btn_modeShop", home.PanelModeSelect, ButtonType.Shop, "res_shop");
        // Several panels each get their own object named backmenu. Player.Tap("backmenu") reaches
        // the first active, on-screen one, depth-first, so which one it hits depends on the panels
        // that are showing.
        Button("backmenu", home.PanelModeSelect, ButtonType.backmenu);

        home.PanelDifficulty = Panel("PanelDifficulty", ui, false);
        home.btn_kid = MenuButton("btn_kid", home.PanelDifficulty, ButtonType.Kid, "res_kid");
        home.btn_easy = MenuButton("btn_easy", home.PanelDifficulty, ButtonType.Easy, "res_easy");
        home.btn_normal = MenuButton("btn_normal", home.PanelDifficulty, ButtonType.Normal, "res_normal");
        home.btn_hard = MenuButton("btn_hard", home.PanelDifficulty, ButtonType.Hard, "res_hard");
        Button("backmenu", home.PanelDifficulty, ButtonType.backmenu);

        home.PanelQuit = Panel("PanelQuit", ui, false, typeof(TweenAlpha));
        Label("LabelQuit", home.PanelQuit, "res_quit");
        // Buttons names each object after its enum value, so these can be tapped as QuitYes,
        // QuitNo, OtherGames and backmenu.
        Buttons(home.PanelQuit, ButtonType.QuitYes, ButtonType.QuitNo, ButtonType.OtherGames, ButtonType.backmenu);

        home.PanelSettings = Panel("PanelSettings", ui, false, typeof(TweenAlpha));
        home.musicSettings = Checkbox("musicSettings", home.PanelSettings, ButtonType.CheckboxMusic);
        home.soundSettings = Checkbox("soundSettings", home.PanelSettings, ButtonType.CheckboxSound);
        home.tutoSettings = Checkbox("tutoSettings", home.PanelSettings, ButtonType.checkboxTuto);
        // Six letter slots named KeyboardSelectorLetters0 to KeyboardSelectorLetters5, with no
        // collider, so Player.Tap refuses them.
        home.KeyboardSelectorLetters = Selector("KeyboardSelectorLetters", home.PanelSettings);
        home.langueSelectorLabel = Go("langueSelectorLabel", home.PanelSettings).AddComponent<UILabel>();
        Buttons(home.PanelSettings, ButtonType.SettingsKeyboardNext, ButtonType.SettingsKeyboardPrevious, ButtonType.SettingsLangueNext,
            ButtonType.SettingsLanguePrevious, ButtonType.resettuto, ButtonType.about, ButtonType.Statistiques, ButtonType.StatsReset, ButtonType.backmenu);

        // Built as an inactive panel like the others; Player.Collect lists it by this exact name.
        home.aboutPopup = Panel("aboutPopup", ui, false);
        Buttons(home.aboutPopup, ButtonType.privacypolicy, ButtonType.backmenu);

        home.PanelShop = Panel("PanelShop", ui, false);
        // ShopLabel points each label's TweenScale at the camera, which was assigned above.
        home.labelShopLettreMagique = ShopLabel("labelShopLettreMagique", home.PanelShop);
        home.labelShopApparition = ShopLabel("labelShopApparition", home.PanelShop);
        home.labelShopFinnish = ShopLabel("labelShopFinnish", home.PanelShop);
        home.labelShopVansh = ShopLabel("labelShopVansh", home.PanelShop);
        home.labelShopVision = ShopLabel("labelShopVision", home.PanelShop);
        home.labelShopAllCoins = Go("labelShopAllCoins", home.PanelShop).AddComponent<UILabel>();
        Buttons(home.PanelShop, ButtonType.LettreMagiqueShop, ButtonType.ApparitionShop, ButtonType.FinnishShop, ButtonType.VanishShop,
            ButtonType.VisionShop, ButtonType.MoreGoldsShop, ButtonType.HelpLettreMagique, ButtonType.HelpApparition, ButtonType.HelpFinnish,
            ButtonType.HelpVanish, ButtonType.HelpVision, ButtonType.inappPack1, ButtonType.inappPack2, ButtonType.inappPack3, ButtonType.help,
            ButtonType.backmenu);

        home.PanelHelp = Panel("PanelHelp", ui, false);
        BuildHelp(home.PanelHelp);
        Button("backmenu", home.PanelHelp, ButtonType.backmenu);

        // Must come before the next two lines, because BuildGame is what creates the pause
        // checkboxes. The home script then shares those same two objects for its pause music and
        // sound fields.
        BuildGame(game, ui, prefabs, key, popup);
        home.musicPause = game.musicSettings;
        home.soundPause = game.soundSettings;

        // Built after BuildGame but attached to the game script's field. Its labels go to the
        // GoodJob component on the camera.
        game.PanelGoodJob = Panel("PanelGoodJob", ui, false);
        goodJob.labelTitre = Go("labelTitre", game.PanelGoodJob).AddComponent<UILabel>();
        goodJob.labelscore = Go("labelscore", game.PanelGoodJob, typeof(TweenScale)).AddComponent<UILabel>();
        goodJob.labeldifficulty = Go("labeldifficulty", game.PanelGoodJob, typeof(TweenScale)).AddComponent<UILabel>();
        goodJob.labelTotal = Go("labelTotal", game.PanelGoodJob, typeof(TweenScale)).AddComponent<UILabel>();
        goodJob.coinEarned = Go("coinEarned", game.PanelGoodJob);
        // The coin labels sit one level down, under coinEarned and coinTotal, so each pair can be
        // hidden through its parent object.
        goodJob.labelCoinEarned = Go("labelCoinEarned", goodJob.coinEarned).AddComponent<UILabel>();
        goodJob.coinTotal = Go("coinTotal", game.PanelGoodJob);
        goodJob.labelCoinTotal = Go("labelCoinTotal", goodJob.coinTotal).AddComponent<UILabel>();
        goodJob.btnReplay = Button("btnReplay", game.PanelGoodJob, ButtonType.goodJobNext);
        goodJob.btnHome = Button("btnHome", game.PanelGoodJob, ButtonType.goodJobHome);
        Button("backingame", game.PanelGoodJob, ButtonType.backingame);

        // The one activation step: every Awake now runs, and Start follows on the first frame the
        // host steps.
        root.SetActive(true);
        return root;
    }

    /// <summary>
    /// The managers live under an active object, so they wake with the scene. Any templates they
    /// need go under the inactive prefabs object.
    /// </summary>
    static void BuildManagers(GameObject root, GameObject prefabs)
    {
        GameObject managers = Go("Managers", root);
        GameObject sound = Go("SoundManager", managers);
        // The three child AudioSources exist before SoundManager is added, so they are already in
        // place when it wakes.
        foreach (string source in new string[] { "Music", "Second", "Effect" })
            Go(source, sound, typeof(AudioSource));
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.listSound = new List<AudioClip>();
        // One clip for each SoundType name, in the order of the enum's values. backgroundMusic
        // gets 120 and every other clip gets 0.5.
        foreach (string clip in Enum.GetNames(typeof(SoundType)))
            soundManager.listSound.Add(new AudioClip(clip, clip == "backgroundMusic" ? 120 : 0.5f));
        // The pooled sound template. It needs its AudioSource, because Audio3DSound.playSound
        // fetches that component on first use.
        soundManager.pf3DAudio = Go("pf3DAudio", prefabs, typeof(AudioSource), typeof(Audio3DSound));
        Go("ManagerVars", managers, typeof(ManagerVars));
        Go("IncrementalPusher", managers, typeof(IncrementalPusher));
        Go("PluginScript", managers, typeof(PluginScript));
        Go("MyEventHandler", managers, typeof(MyEventHandler));
        Go("AppOfTheDay", managers, typeof(AppOfTheDayU5));
        Go("IOSLocalNotif", managers, typeof(IOSLocalNotif));
        ManagerFont fonts = Go("ManagerFont", managers).AddComponent<ManagerFont>();
        // The reference font and each replacement font are inactive template objects, not live
        // ones.
        fonts.listFontRef = new List<UIFont> { Go("FontRef", prefabs).AddComponent<UIFont>() };
        fonts.listFontReplacement = new List<FontReplace>();
        // Two replacement entries, keyed "ja" and "default", each holding a single font.
        foreach (string lang in new string[] { "ja", "default" })
        {
            FontReplace replace = new FontReplace();
            replace.lng = lang;
            replace.listFont = new List<UIFont> { Go("Font_" + lang, prefabs).AddComponent<UIFont>() };
            fonts.listFontReplacement.Add(replace);
        }
    }

    /// <summary>
    /// Twelve entries whose order in names must match the field assignments below, since both go by
    /// index.
    /// </summary>
    static void BuildHelp(GameObject panel)
    {
        HelpPositioner positioner = panel.AddComponent<HelpPositioner>();
        GameObject[] entries = new GameObject[12];
        string[] names = { "life", "multi", "bonus1", "bonus2", "bonus3", "bonus4", "bonus5", "malus1", "malus2", "malus3", "malus4", "malus5" };
        positioner.frY = new int[12];
        positioner.enY = new int[12];
        for (int i = 0; i < 12; i++)
        {
            entries[i] = Go(names[i], panel);
            // Rows step down 50 units from the top: entry 0 sits at 300 and entry 11 at -250. The
            // enY values are the same positions 10 units higher, from 310 down to -240.
            positioner.frY[i] = 300 - 50 * i;
            positioner.enY[i] = 310 - 50 * i;
        }
        positioner.life = entries[0];
        positioner.multi = entries[1];
        positioner.bonus1 = entries[2];
        positioner.bonus2 = entries[3];
        positioner.bonus3 = entries[4];
        positioner.bonus4 = entries[5];
        positioner.bonus5 = entries[6];
        positioner.malus1 = entries[7];
        positioner.malus2 = entries[8];
        positioner.malus3 = entries[9];
        positioner.malus4 = entries[10];
        positioner.malus5 = entries[11];
    }

    /// <summary>
    /// Fills the game script's templates, game panel, HUD and pause panel. It relies on camera, key
    /// and popup being built first.
    /// </summary>
    static void BuildGame(GameCamera game, GameObject ui, GameObject prefabs, GameObject key, GameObject popup)
    {
        game.popupPrefab = popup;
        game.messagePrefab = popup;
        game.blackPrefab = Go("blackPrefab", prefabs);
        game.prefabTutoGood = Go("prefabTutoGood", prefabs, typeof(TweenScale));
        game.prefabTutoBad = Go("prefabTutoBad", prefabs);
        game.prefabTutoAlmost = Go("prefabTutoAlmost", prefabs);
        // The help template has a collider, so its copies can be tapped, and a UIButtonMessage
        // whose target is not set here.
        game.prefabHelp = Go("prefabHelp", prefabs, typeof(UIButtonMessage), typeof(TweenPosition), typeof(BoxCollider));
        Go("Label", game.prefabHelp).AddComponent<UILabel>();
        game.sandFall = Go("sandFall", prefabs, typeof(TweenScale), typeof(TweenAlpha)).AddComponent<UISprite>();
        game.bubblePrefab = Go("bubblePrefab", prefabs, typeof(TweenPosition), typeof(BoxCollider));
        // The bubble's position tween reports to the bubble itself rather than to the camera.
        game.bubblePrefab.GetComponent<TweenPosition>().eventReceiver = game.bubblePrefab;
        Bubble bubble = game.bubblePrefab.AddComponent<Bubble>();
        bubble.sprite = Go("sprite", game.bubblePrefab).AddComponent<UISprite>();
        Add<UISpriteAnimation>(bubble.sprite.gameObject);
        Add<TweenScale>(bubble.sprite.gameObject);
        Add<TweenAlpha>(bubble.sprite.gameObject);

        // Inactive until the game shows it. Player.Find skips it and everything under it until
        // then.
        game.PanelGame = Panel("PanelGame", ui, false);
        game.backgroundPapyrus = Go("backgroundPapyrus", game.PanelGame, typeof(UITexture), typeof(TweenAlpha));
        game.GameGrid = Go("GameGrid", game.PanelGame, typeof(UIGrid));
        // The grid and the keyboard copy the same key template. Player.Show therefore reads both
        // sets of children as KeyScript, through background, icon and letterLabel.
        game.GameGrid.AddComponent<GameGridScript>().LetterPrefab = key;
        game.KeyboardGrid = Go("KeyboardGrid", game.PanelGame, typeof(UIGrid), typeof(TweenPosition));
        game.KeyboardGrid.AddComponent<ClavierScript>().keyPrefab = key;
        // The grid lays its keys from its origin (10 of 48 units a row): centred on the screen.
        game.KeyboardGrid.transform.localPosition = new Vector3(-216, 0, 0);
        game.KeyboardGrid.GetComponent<TweenPosition>().eventReceiver = camera;
        // When the keyboard's slide-in tween finishes, it calls startTuto on the camera.
        game.KeyboardGrid.GetComponent<TweenPosition>().callWhenFinished = "startTuto";
        game.keyboardBackground = Go("keyboardBackground", game.PanelGame, typeof(TweenPosition));
        game.keyboardTimer = Go("keyboardTimer", game.PanelGame, typeof(TweenPosition));
        game.keyboardTimer.GetComponent<TweenPosition>().eventReceiver = camera;
        game.labelTimer = Go("labelTimer", game.keyboardTimer, typeof(TweenScale), typeof(TweenColor)).AddComponent<UILabel>();
        game.labelTimer.GetComponent<TweenScale>().eventReceiver = camera;
        game.tutoArrow = Go("tutoArrow", game.PanelGame, typeof(TweenScale)).AddComponent<UITexture>();
        game.bonus_stone = Go("bonus_stone", game.PanelGame, typeof(TweenPosition));
        game.bonus_stone.GetComponent<TweenPosition>().eventReceiver = camera;
        // Each bonus button gets a LabelCompteur child label.
        game.btn_LettreMagique = BonusButton("btn_LettreMagique", game.bonus_stone, ButtonType.IgLettreMagique);
        game.btn_Apparition = BonusButton("btn_Apparition", game.bonus_stone, ButtonType.IgApparition);
        game.btn_Finnish = BonusButton("btn_Finnish", game.bonus_stone, ButtonType.IgFinnish);
        game.btn_Vanish = BonusButton("btn_Vanish", game.bonus_stone, ButtonType.IgVanish);
        game.btn_Vision = BonusButton("btn_Vision", game.bonus_stone, ButtonType.IgVision);
        // Tapped through UIButtonMessage rather than InGameGUIButton. The collider is what lets
        // Player.Tap accept it, and the tap sends randomButtonClicked to the camera.
        game.randomItem = Go("randomItem", game.PanelGame, typeof(TweenPosition), typeof(BoxCollider));
        Message(game.randomItem, "randomButtonClicked");
        // Player.Show reports this sprite's spriteName as the bubble line, because the icon has no
        // text.
        game.randomSprite = Go("randomSprite", game.randomItem).AddComponent<UISprite>();
        game.spriteLogo = Go("spriteLogo", game.PanelGame, typeof(TweenScale), typeof(TweenAlpha)).AddComponent<UISprite>();
        game.spriteLogo.GetComponent<TweenScale>().eventReceiver = camera;
        game.PanelHud = Go("PanelHud", game.PanelGame, typeof(TweenPosition));
        game.headerClassic = Go("headerClassic", game.PanelHud);
        game.headerArcade = Go("headerArcade", game.PanelHud, typeof(TweenPosition));
        // Like randomItem, this is reached only by a message to the camera, here btn_All_clicked.
        game.btn_All = Go("btn_All", game.PanelHud, typeof(BoxCollider));
        Message(game.btn_All, "btn_All_clicked");
        game.btn_pause = Button("btn_pause", game.PanelHud, ButtonType.IgPause);
        // Exactly three icons, named livePointsSprite0 to livePointsSprite2, which is the range
        // Player.Show counts as lives.
        game.livePointsSprite = new UITexture[3];
        for (int i = 0; i < 3; i++)
            game.livePointsSprite[i] = Go("livePointsSprite" + i, game.PanelHud, typeof(TweenPosition), typeof(TweenAlpha)).AddComponent<UITexture>();

        // Its tweens start disabled, like every tween built here.
        game.PanelPause = Panel("PanelPause", ui, false, typeof(UITexture), typeof(TweenAlpha));
        game.musicSettings = Checkbox("musicPause", game.PanelPause, ButtonType.CheckboxMusic);
        game.soundSettings = Checkbox("soundPause", game.PanelPause, ButtonType.CheckboxSound);
        // A second set of six letter slots, named apart from the settings set so the two don't
        // collide.
        game.KeyboardSelectorLetters = Selector("PauseKeyboardSelectorLetters", game.PanelPause);
        Buttons(game.PanelPause, ButtonType.IgStopPause, ButtonType.pauseHomeButton, ButtonType.PauseKeyboardNext,
            ButtonType.PauseKeyboardPrevious, ButtonType.backingame);
    }

    /// <summary>
    /// Parents the new object, then adds the components in the order given. Every UITweener is
    /// disabled at once, so no tween plays until a game script enables it.
    /// </summary>
    static GameObject Go(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        foreach (Type type in components)
        {
            Component c = go.AddComponent(type);
            if (c is UITweener)
                ((UITweener)c).enabled = false;
        }
        return go;
    }

    /// <summary>
    /// The single-component form of Go's rule: a tweener added this way starts disabled too.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        if (c is UITweener)
            (c as UITweener).enabled = false;
        return c;
    }

    /// <summary>
    /// Only the active flag differs from Go. Children built under an inactive panel stay unseen by
    /// Player.Find, whatever their own state.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, bool active, params Type[] components)
    {
        GameObject panel = Go(name, parent, components);
        panel.SetActive(active);
        return panel;
    }

    /// <summary>
    /// The BoxCollider is what Player.Tap requires before sending OnPress and OnClick.
    /// InGameGUIButton carries the enum value that tells the handler which button was hit.
    /// </summary>
    static GameObject Button(string name, GameObject parent, ButtonType type, params Type[] components)
    {
        GameObject button = Go(name, parent, components);
        button.AddComponent<BoxCollider>();
        button.AddComponent<InGameGUIButton>().buttonType = type;
        return button;
    }

    /// <summary>
    /// Names each object with type.ToString(), so the tap name and the enum value always match.
    /// </summary>
    static void Buttons(GameObject parent, params ButtonType[] types)
    {
        foreach (ButtonType type in types)
            Button(type.ToString(), parent, type);
    }

    /// <summary>
    /// The button's own tweens and its label's TweenAlpha all start disabled. The label text is the
    /// resource key passed in.
    /// </summary>
    static GameObject MenuButton(string name, GameObject parent, ButtonType type, string key)
    {
        GameObject button = Button(name, parent, type, typeof(TweenPosition), typeof(TweenAlpha));
        Add<TweenAlpha>(Label("Label", button, key).gameObject);
        return button;
    }

    static GameObject BonusButton(string name, GameObject parent, ButtonType type)
    {
        GameObject button = Button(name, parent, type);
        Go("LabelCompteur", button).AddComponent<UILabel>();
        return button;
    }

    /// <summary>
    /// Same wiring as Button, but the UICheckbox is added first, before the collider and the button
    /// script.
    /// </summary>
    static GameObject Checkbox(string name, GameObject parent, ButtonType type)
    {
        GameObject box = Go(name, parent, typeof(UICheckbox));
        box.AddComponent<BoxCollider>();
        box.AddComponent<InGameGUIButton>().buttonType = type;
        return box;
    }

    /// <summary>
    /// Text is set before the translation component is attached. Both are set while the root is
    /// still inactive, so nothing reads the label before this.
    /// </summary>
    static UILabel Label(string name, GameObject parent, string key)
    {
        UILabel label = Go(name, parent).AddComponent<UILabel>();
        label.text = key;
        label.gameObject.AddComponent<UILabelTranslation_NotCollection>();
        return label;
    }

    /// <summary>
    /// The label's scale tween reports to the camera, so camera must already be assigned.
    /// </summary>
    static UILabel ShopLabel(string name, GameObject parent)
    {
        UILabel label = Go(name, parent, typeof(TweenScale)).AddComponent<UILabel>();
        label.GetComponent<TweenScale>().eventReceiver = camera;
        return label;
    }

    /// <summary>
    /// Sends functionName to the camera on click. This is the route for objects that carry no
    /// InGameGUIButton.
    /// </summary>
    static void Message(GameObject go, string function)
    {
        UIButtonMessage message = go.AddComponent<UIButtonMessage>();
        message.target = camera;
        message.functionName = function;
    }

    /// <summary>
    /// Returns the six objects in index order. Each has a KeyScript whose only wired part is
    /// letterLabel.
    /// </summary>
    static GameObject[] Selector(string name, GameObject parent)
    {
        GameObject[] letters = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            letters[i] = Go(name + i, parent);
            letters[i].AddComponent<KeyScript>().letterLabel = Go("letterLabel", letters[i]).AddComponent<UILabel>();
        }
        return letters;
    }

    /// <summary>
    /// The three parts wired here (background, icon, letterLabel) are the ones Player.Key and
    /// Player.Cell read on every grid cell and keyboard key. The collider is what makes a key
    /// tappable.
    /// </summary>
    static GameObject Key(string name, GameObject parent)
    {
        GameObject key = Go(name, parent, typeof(BoxCollider));
        KeyScript script = key.AddComponent<KeyScript>();
        script.background = Go("background", key).AddComponent<UISprite>();
        script.icon = Go("icon", key).AddComponent<UISprite>();
        script.letterLabel = Go("letterLabel", key, typeof(TweenScale)).AddComponent<UILabel>();
        return key;
    }
}
