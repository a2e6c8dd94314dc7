/*
 * Checks the game's scene components in the running engine. Some tests start the game under a
 * locale and drive it with Player taps and timed waits. Others build one component on a fresh
 * object and step EngineHost frames by hand. Components are created inactive through Attach, so
 * their fields are set before SetActive wakes them. Callbacks are observed through Receiver, whose
 * done method counts calls and keeps the sender. Timing checks use windows, such as a volume
 * between 0.4 and 0.6 halfway through a fade, rather than exact values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The components the scenes carry (translation, layout by language, sound,
/// pool, sprite animation, the floating bubble, small helpers).</summary>
public class ComponentTests : GameTest
{
    // ---- label translation ----

    [Fact]
    public void LabelTranslation_TranslatesKeyAtStart_UpperCaseWhenAsked_UntouchedWhenOff()
    {
        // The game starts under a French locale, so the kid button label is expected to read
        // "Enfant". The two extra labels hold the same key as that button.
        Start("fr_FR.UTF-8");
        UILabel upper = Attach<UILabel>("upper");
        upper.text = "res_kid";
        // With upperCase set, the translated text is expected fully capitalised as "ENFANT". With
        // translateMe false on the other label, its key stays exactly as written.
        upper.gameObject.AddComponent<UILabelTranslation_NotCollection>().upperCase = true;
        UILabel off = Attach<UILabel>("off");
        off.text = "res_kid";
        off.gameObject.AddComponent<UILabelTranslation_NotCollection>().translateMe = false;
        upper.gameObject.SetActive(true);
        off.gameObject.SetActive(true);
        // Reaching the classic screen takes two taps, each followed by a 2 s wait before the next
        // tap or check.
        Player.Tap("btn_play");
        Player.Wait(2);
        Player.Tap("btn_classic");
        Player.Wait(2);

        Assert.Equal("Enfant", Player.Find("btn_kid").transform.FindChild("Label").GetComponent<UILabel>().text);
        Assert.Equal("ENFANT", upper.text);
        Assert.Equal("res_kid", off.text);
    }

    // ---- layout by language ----

    [Fact]
    public void PortugueseDevice_FirstStartPicksPortugueseWordsAndKeyboard()
    {
        Start("pt_BR.UTF-8");
        Player.Tap("btn_settings");
        Player.Wait(2);

        // The first start on a Brazilian Portuguese device is expected to pick the "pt" word list,
        // the Qwerty keyboard and the "Portuguese" selector label, with nothing chosen by hand.
        Assert.Equal("pt", Loader.words_lang);
        Assert.Equal(Values.allKeyboards.Qwerty, Values.KeyboardSelected);
        Assert.Equal("Portuguese", Get<UILabel>("langueSelectorLabel").text);
    }

    /// <summary>
    /// Each row gives the locale, the expected x and y scale and the expected y position. The scale
    /// starts at 2 and a language percentage applies only below 100: Japanese 25 gives 2 × 0.25 =
    /// 0.5 and Czech 45 gives 0.9. German 150 leaves the scale at 2. Only Japanese and Chinese have
    /// a Y value, so only they move, to 40 and 42; the others keep y 5, and the z scale of 3 never
    /// changes.
    /// </summary>
    [Theory]
    [InlineData("ja_JP.UTF-8", 0.5f, 40f)]
    [InlineData("ko_KR.UTF-8", 0.6f, 5f)]
    [InlineData("zh_CN.UTF-8", 0.7f, 42f)]
    [InlineData("pt_BR.UTF-8", 0.8f, 5f)]
    [InlineData("cs_CZ.UTF-8", 0.9f, 5f)]
    [InlineData("de_DE.UTF-8", 2f, 5f)]
    [InlineData("en_US.UTF-8", 2f, 5f)]
    public void ResizeFontTranslation_ScalesBelow100AndMovesWhenYIsSet(string lang, float scale, float y)
    {
        // LANG is set directly instead of calling Start, and one frame step then lets the lone
        // component apply it.
        Environment.SetEnvironmentVariable("LANG", lang);
        ResizeFontTranslation resize = Attach<ResizeFontTranslation>("title");
        resize.transform.localScale = new Vector3(2, 2, 3);
        resize.transform.localPosition = new Vector3(7, 5, 9);
        resize.JapaneseResize = 25;
        resize.YJapanese = 40;
        resize.KoreanResize = 30;
        resize.ChineseResize = 35;
        resize.YChinese = 42;
        resize.PTBRResize = 40;
        resize.CzechResize = 45;
        resize.GermanResize = 150;
        resize.gameObject.SetActive(true);
        EngineHost.Step(Player.Frame);

        Assert.Equal(new Vector3(scale, scale, 3), resize.transform.localScale);
        Assert.Equal(new Vector3(7, y, 9), resize.transform.localPosition);
    }

    /// <summary>
    /// Each row gives the locale, the life entry y set by HelpPositioner, the y set on the
    /// HelpPositionner copy, the popup label scale and the font name. For French, life goes to 300
    /// and malus5 to 300 − 550 = −250, while the copy puts life at 245 and malus5 at −885. English
    /// moves only the HelpPositioner entries. Japanese and Thai leave every entry at 0 but scale
    /// the popup to 0.7 and 1.25.
    /// </summary>
    [Theory]
    [InlineData("fr_FR.UTF-8", 300f, 245f, 1f, "Font_default")]
    [InlineData("en_US.UTF-8", 310f, 0f, 1f, "Font_default")]
    [InlineData("ja_JP.UTF-8", 0f, 0f, 0.7f, "Font_ja")]
    [InlineData("th_TH.UTF-8", 0f, 0f, 1.25f, "Font_default")]
    public void LayoutByLanguage_HelpEntriesPopupLabelAndFonts(string lang, float lifeY, float fixedLifeY, float popupScale, string font)
    {
        Start(lang);
        HelpPositionner fixedPlaces = Attach<HelpPositionner>("PanelHelpOld");
        // Every public field of HelpPositionner gets a new child object named "entry", so each
        // position it sets can be read back afterwards.
        foreach (FieldInfo f in typeof(HelpPositionner).GetFields())
            f.SetValue(fixedPlaces, Go("entry", fixedPlaces.gameObject));
        fixedPlaces.gameObject.SetActive(true);
        Player.Tap("btn_shop");
        Player.Wait(3);
        // The popup label scale is read half a second after tapping HelpVision, before the "help"
        // tap opens the help panel.
        Player.Tap("HelpVision");
        Player.Wait(0.5f);
        Assert.Equal(popupScale, Get<PopupMessage>("popupPrefab").label.transform.localScale.x, 3);
        Player.Tap("help");
        Player.Wait(1);

        HelpPositioner help = Get<HelpPositioner>("PanelHelp");
        Assert.Equal(lifeY, help.life.transform.localPosition.y);
        Assert.Equal(lifeY == 0 ? 0 : lifeY - 550, help.malus5.transform.localPosition.y);
        Assert.Equal(fixedLifeY, fixedPlaces.life.transform.localPosition.y);
        Assert.Equal(fixedLifeY == 0 ? 0 : -885f, fixedPlaces.malus5.transform.localPosition.y);
        // The first font reference's replacement is expected to be the Japanese font only for ja;
        // the other rows keep the default font.
        Assert.Equal(font, Get<ManagerFont>("ManagerFont").listFontRef[0].replacement.name);
    }

    // ---- sound ----

    [Fact]
    public void Sound_MusicFadesInCrossFadesFadesOutPausesAndResumes()
    {
        Start();
        SoundManager sound = SoundManager.Instance;
        // listAudio[0] is the music source, already playing once Start has finished.
        AudioSource music = sound.listAudio[0];
        Assert.True(music.isPlaying);
        // With a 2 s stop fade, the music is expected at about half volume after 1 s and stopped
        // by 2.2 s.
        sound.stopMusic(2);
        Player.Wait(1);
        Assert.InRange(music.volume, 0.4f, 0.6f);
        Assert.True(music.isPlaying);
        Player.Wait(1.2f);
        Assert.False(music.isPlaying);

        // Fading music in starts it at volume 0 and reaches full volume 1 once the 2 s fade is
        // over.
        sound.playMusic(SoundType.backgroundMusic, 2);
        Assert.Equal(0, music.volume);
        Player.Wait(1);
        Assert.InRange(music.volume, 0.4f, 0.6f);
        Player.Wait(1.2f);
        Assert.Equal(1, music.volume);
        // Music started again during a stop fade is not stopped by it.
        sound.stopMusic(2);
        Player.Wait(0.5f);
        sound.playMusic(SoundType.backgroundMusic, 2);
        Player.Wait(2.2f);
        Assert.True(music.isPlaying);
        Assert.Equal(1, music.volume);

        // Without a duration, pause and resume act at once. With 1 s, the pause fades out before
        // stopping, and the resume starts playing immediately and climbs back to volume 1.
        sound.pauseMusic();
        Assert.False(music.isPlaying);
        sound.resumeMusic();
        Assert.True(music.isPlaying);
        sound.pauseMusic(1);
        Player.Wait(0.5f);
        Assert.InRange(music.volume, 0.4f, 0.6f);
        Player.Wait(0.7f);
        Assert.False(music.isPlaying);
        sound.resumeMusic(1);
        Assert.True(music.isPlaying);
        Player.Wait(1.2f);
        Assert.Equal(1, music.volume);

        // The new clip fades in on listAudio[1] while the old music fades out over 1 s. Afterwards
        // the two sources trade places, so the faded-in source becomes listAudio[0].
        sound.playFade2Music(SoundType.startGame, 1);
        AudioSource second = sound.listAudio[1];
        Player.Wait(0.5f);
        Assert.InRange(second.volume, 0.4f, 0.6f);
        Assert.InRange(music.volume, 0.4f, 0.6f);
        Player.Wait(0.6f);
        Assert.False(music.isPlaying);
        Assert.Same(second, sound.listAudio[0]);
        Assert.Equal("startGame", sound.listAudio[0].clip.name);
    }

    [Fact]
    public void Sound_EffectsPlayNTimesOrLoop_SecondSound_Pooled3DSounds()
    {
        Start();
        SoundManager sound = SoundManager.Instance;
        // The count is the number of plays: three clicks are still running at 1.3 s and finished
        // by 1.7 s. A count of 0 keeps the random sound looping past 3 s.
        sound.playSound(SoundType.buttonClick, 3);
        Player.Wait(1.3f);
        Assert.True(sound.isPlaying());
        Player.Wait(0.4f);
        Assert.False(sound.isPlaying());
        sound.playSound(SoundType.randomSound, 0);
        Player.Wait(3);
        Assert.True(sound.isPlaying());
        // playSecondSound plays on listAudio[1], apart from the effect source.
        sound.playSecondSound(SoundType.goodJob);
        Assert.Equal("goodJob", sound.listAudio[1].clip.name);
        Assert.True(sound.listAudio[1].isPlaying);

        Receiver target = Attach<Receiver>("target");
        target.gameObject.SetActive(true);
        // play3DSound takes an object from the shared "Default Spawner" pool, so the 15 preloaded
        // objects drop to 14 while it plays. After its two plays end, between 0.7 and 1.2 s, it
        // sends "done" to the target once. It then deactivates and goes back to the pool,
        // restoring 15.
        Audio3DSound pop = sound.play3DSound(SoundType.popBubble, 2, target.gameObject, "done");
        Transform pool = Player.Find("Default Spawner").transform;
        Assert.Equal(14, pool.childCount);
        Assert.True(pop.gameObject.activeSelf);
        Player.Wait(0.7f);
        Assert.True(sound.isPlaying3DSound(pop));
        Assert.Equal(0, target.calls);
        Player.Wait(0.5f);
        Assert.Equal(1, target.calls);
        Assert.False(sound.isPlaying3DSound(pop));
        Assert.False(pop.gameObject.activeSelf);
        Assert.Equal(15, pool.childCount);

        // A count of 0 loops until stopped, and pause3DSound and resume3DSound return the sound
        // they were given. stop3DSound ends the loop without sending "done", so the call count is
        // still 1 a second later. It also empties list3DAudio and returns the object to the pool.
        Audio3DSound loop = sound.play3DSound(SoundType.stoneMoving, 0, target.gameObject, "done");
        Player.Wait(2);
        Assert.True(sound.isPlaying3DSound(loop));
        Assert.Same(loop, sound.pause3DSound(loop));
        Assert.False(sound.isPlaying3DSound(loop));
        Assert.Same(loop, sound.resume3DSound(loop));
        Assert.True(sound.isPlaying3DSound(loop));
        sound.stop3DSound(loop);
        Assert.False(sound.isPlaying3DSound(loop));
        Assert.Empty(sound.list3DAudio);
        Assert.Equal(15, pool.childCount);
        Player.Wait(1);
        Assert.Equal(1, target.calls);
    }

    [Fact]
    public void Sound_WithMusicAndSoundOffNothingPlays()
    {
        Start();
        Player.Tap("btn_settings");
        Player.Wait(2);
        // Music and sound are both switched off on the settings screen by tapping each toggle
        // once.
        Player.Tap("musicSettings");
        Player.Tap("soundSettings");
        Player.Wait(1);
        SoundManager sound = SoundManager.Instance;
        Assert.False(sound.listAudio[0].isPlaying);

        // While both are off, every play, resume and fade call is expected to be ignored.
        // play3DSound returns null instead of taking a pooled object.
        sound.playMusic(SoundType.backgroundMusic);
        sound.resumeMusic();
        sound.playSound(SoundType.wordFound);
        sound.playSecondSound(SoundType.goodJob);
        sound.playFade2Music(SoundType.startGame, 1);
        Assert.Null(sound.play3DSound(SoundType.popBubble));
        Assert.False(sound.listAudio[0].isPlaying);
        Assert.False(sound.listAudio[1].isPlaying);
        Assert.False(sound.effect.isPlaying);
        Assert.False(sound.isPlaying());
    }

    // ---- pool ----

    [Fact]
    public void Spawner_PreloadsTakesOutGrowsPutsBackAndRemoves()
    {
        Start();
        GameObject prefab = SoundManager.Instance.pf3DAudio;
        Transform pool = Player.Find("Default Spawner").transform;
        // The pool is expected to start with 15 inactive copies named after the prefab, all
        // children of "Default Spawner".
        Assert.Equal(15, pool.childCount);
        Assert.All(Children(pool), c => Assert.Equal("pf3DAudio", c.name));
        Assert.All(Children(pool), c => Assert.False(c.gameObject.activeSelf));

        // Taking an object activates it, detaches it from the pool and places it at the given
        // position.
        GameObject first = Spawner.Instantiate(prefab, new Vector3(1, 2, 3));
        Assert.True(first.activeSelf);
        Assert.Null(first.transform.parent);
        Assert.Equal(new Vector3(1, 2, 3), first.transform.position);
        // Taking the remaining 14 empties the pool. The next request grows it, and with one copy
        // handed out 14 stay, so the pool grew by 15.
        for (int i = 0; i < 14; i++)
            Spawner.Instantiate(prefab);
        Assert.Equal(0, pool.childCount);
        Spawner.Instantiate(prefab);
        Assert.Equal(14, pool.childCount);

        // Putting an object back deactivates it and parents it under the pool again.
        Spawner.Destroy(first);
        Assert.False(first.activeSelf);
        Assert.Same(pool, first.transform.parent);
        Assert.Equal(15, pool.childCount);

        // The removed prefab's children are gone only after one frame step, because engine object
        // destruction takes effect at the end of a frame. Afterwards the prefab no longer counts
        // as initialised.
        Spawner.DestroyPrefab(prefab);
        EngineHost.Step(Player.Frame);
        Assert.Equal(0, pool.childCount);
        Assert.False(Spawner.isInitPrefab(prefab));
        // An explicit count preloads that many: 3 audio objects and 2 copies of the camera's
        // blackPrefab share the pool, giving 5.
        Spawner.InitPrefab(prefab, 3);
        Spawner.InitPrefab(Camera.main.GetComponent<GameCamera>().blackPrefab, 2);
        Assert.Equal(5, pool.childCount);
        Spawner.DestroyAllPrefab();
        EngineHost.Step(Player.Frame);
        Assert.Equal(0, pool.childCount);
    }

    [Fact]
    public void Spawner_UnknownPrefabLogsAnErrorAndGivesNull_SecondInitKeepsOnePool()
    {
        Start();
        // This object was never registered with the Spawner. Taking, putting back and removing it
        // each log one "Prefab inexistant" error, so three are expected. Instantiate returns null
        // and Destroy leaves the object active.
        GameObject stranger = Go("stranger", null);
        Assert.Null(Spawner.Instantiate(stranger));
        Spawner.Destroy(stranger);
        Spawner.DestroyPrefab(stranger);
        Assert.Equal(3, EngineHost.errors.FindAll(e => e.Contains("Prefab inexistant")).Count);
        Assert.True(stranger.activeSelf);

        // Initialising an already registered prefab again keeps its single pool of 15 rather than
        // adding a second one.
        Spawner.InitPrefab(SoundManager.Instance.pf3DAudio);
        Assert.Equal(15, Player.Find("Default Spawner").transform.childCount);
    }

    // ---- sprite animation ----

    [Fact]
    public void SpriteAnimation_At30FpsStepsFramesThirtyTimesASecondThenCallsBack()
    {
        // No Start here: the component is set up alone, with a UISprite to draw and a BoxCollider
        // that each frame resizes.
        UISpriteAnimation2 anim = Attach<UISpriteAnimation2>("spinner");
        anim.gameObject.AddComponent<UISprite>();
        BoxCollider collider = anim.gameObject.AddComponent<BoxCollider>();
        // Anim gives three sprites of 10 frames each, 30 frames in all.
        anim.listAnim.Add(Anim("spin", "a", "b", "c"));
        Receiver target = Attach<Receiver>("target");
        target.gameObject.SetActive(true);
        anim.gameObject.SetActive(true);
        EngineHost.Step(0.01f);

        // play returns 30 here. At thirty frames a second one pass lasts 1 s, so at 0.5 s frame 15
        // falls in the second sprite, "b". That frame sets scale 2 and a collider of size 20
        // centred at (0, 2).
        Assert.Equal(30, anim.play("spin", 2, target.gameObject, "done"));
        Assert.Equal("a", anim.GetComponent<UISprite>().spriteName);
        EngineHost.Run(0.5f, 0.01f);
        Assert.Equal("b", anim.GetComponent<UISprite>().spriteName);
        Assert.Equal(new Vector3(2, 2, 1), anim.transform.localScale);
        Assert.Equal(new Vector3(20, 20, 0), collider.size);
        Assert.Equal(new Vector3(0, 2, 0), collider.center);
        // Two passes end at 2 s, so the animation still plays at 1.8 s. By 2.2 s it has stopped
        // and sent "done" once, with its own object as sender.
        EngineHost.Run(1.3f, 0.01f);
        Assert.True(anim.isPlaying);
        Assert.Equal(0, target.calls);
        EngineHost.Run(0.4f, 0.01f);
        Assert.False(anim.isPlaying);
        Assert.Equal(1, target.calls);
        Assert.Same(anim.gameObject, target.from);
    }

    [Fact]
    public void SpriteAnimation_UnknownNameGivesMinusOne_ZeroLoopsForever()
    {
        UISpriteAnimation2 anim = Attach<UISpriteAnimation2>("spinner");
        anim.gameObject.AddComponent<UISprite>();
        anim.listAnim.Add(Anim("spin", "a", "b"));
        anim.gameObject.SetActive(true);
        EngineHost.Step(0.01f);

        // An unknown name returns -1 and starts nothing. A loop count of 0 is still playing after
        // 5 s.
        Assert.Equal(-1, anim.play("fly"));
        Assert.False(anim.isPlaying);
        anim.play("spin", 0);
        EngineHost.Run(5, 0.01f);
        Assert.True(anim.isPlaying);
    }

    // ---- floating bubble ----

    [Fact]
    public void Bubble_DriftsAcrossInStepsAndIsRemovedPastTheOtherEdge()
    {
        Start();
        GameCamera game = Camera.main.GetComponent<GameCamera>();
        // The bubble is added under the UI root on the menu. randomStart picks one of four bubble
        // sprites and an edge at x = ±350.
        GameObject bubble = NGUITools.AddChild(Player.Find("UI"), game.bubblePrefab);
        Bubble b = bubble.GetComponent<Bubble>();
        b.randomStart();
        Assert.Contains(b.sprite.spriteName, new[] { "Bubble01", "Bubble02", "Bubble03", "Bubble04" });
        float x = bubble.transform.localPosition.x;
        Assert.Equal(350, Math.Abs(x));
        // toward is the direction of travel, so a bubble starting at −350 moves right, +1.
        int toward = -Math.Sign(x);
        int popped = Values.nbBubblePopped;
        Player.Wait(0.1f);
        // x is read again after 0.1 s. Each later 2 s wait is expected to move the bubble between
        // 99 and 150 units in that direction.
        x = bubble.transform.localPosition.x;

        int steps = 0;
        // The loop stops on removal or after ten waits. Crossing 700 units at 99 to 150 per step
        // fits the 5 to 8 steps expected. Drifting off the edge does not count as a pop.
        while (bubble != null && steps < 10)
        {
            Player.Wait(2);
            steps++;
            // A destroyed engine object compares equal to null, so this check catches removal
            // during the wait.
            if (bubble == null)
                break;
            float moved = (bubble.transform.localPosition.x - x) * toward;
            Assert.InRange(moved, 99, 150);
            x = bubble.transform.localPosition.x;
        }
        Assert.True(bubble == null);
        Assert.InRange(steps, 5, 8);
        Assert.Equal(popped, Values.nbBubblePopped);
    }

    [Fact]
    public void Bubble_TapSlidesToMiddleFallsShowsIconCountsGrowsFadesAndAppliesItsEffect()
    {
        Start();
        // Tutorials are turned off and a kid game is started, with a 6 s wait before the bubble is
        // added to the game panel.
        Values.showTuto = false;
        Values.showTutoArcade = false;
        Player.Tap("btn_play");
        Player.Wait(2);
        Player.Tap("btn_classic");
        Player.Wait(2);
        Player.Tap("btn_kid");
        Player.Wait(6);
        GameCamera game = Camera.main.GetComponent<GameCamera>();
        GameObject bubble = NGUITools.AddChild(game.PanelGame, game.bubblePrefab);
        Bubble b = bubble.GetComponent<Bubble>();
        b.randomStart();
        Player.Wait(1);
        int popped = Values.nbBubblePopped;

        // The tap is expected to slide the bubble to x = 0 and above y = 100 within 1.1 s, then
        // let it fall. The loop waits up to 10 s, in 0.1 s steps, for the sprite to become one of
        // the ten icons. The first five icons are bonuses and the last five maluses.
        Player.Tap(bubble);
        Player.Wait(1.1f);
        Assert.Equal(0, bubble.transform.localPosition.x);
        Assert.True(bubble.transform.localPosition.y > 100);
        string[] icons = { "Btn_Bonus1_Off", "Btn_Bonus2_Off", "Btn_Bonus3_Off", "Btn_Bonus4_Off", "Btn_Bonus5_Off",
            "Icon_Malus1", "Icon_Malus2", "Icon_Malus3", "Icon_Malus4", "Icon_Malus5" };
        for (int i = 0; i < 100 && Array.IndexOf(icons, b.sprite.spriteName) < 0; i++)
            Player.Wait(0.1f);
        int id = Array.IndexOf(icons, b.sprite.spriteName);
        Assert.True(id >= 0);
        Assert.True(bubble.transform.localPosition.y <= 0);
        // The pop is counted as soon as the icon shows, but neither bonusUsed nor malusUsed has
        // changed yet.
        Assert.Equal(popped + 1, Values.nbBubblePopped);
        Vector3 size = b.sprite.transform.localScale;
        Assert.Equal(0, Field(game, "bonusUsed") + Field(game, "malusUsed"));

        // Over the next 1.15 s the icon grows and fades, and 0.3 s later the bubble is gone.
        // Exactly one counter has then risen by one: bonusUsed for an index below 5, malusUsed
        // otherwise, with no errors logged.
        Player.Wait(1.15f);
        Assert.True(b.sprite.transform.localScale.x > size.x);
        Assert.True(b.sprite.alpha < 1);
        Player.Wait(0.3f);
        Assert.True(bubble == null);
        Assert.Equal(id < 5 ? 1 : 0, Field(game, "bonusUsed"));
        Assert.Equal(id < 5 ? 0 : 1, Field(game, "malusUsed"));
        Assert.Empty(EngineHost.errors);
    }

    // ---- small helpers ----

    [Fact]
    public void Helpers_MyButtonSwapsWhilePressed_RepositionMe_CameraRatio_KillMeIfNotIos()
    {
        MyButton button = Attach<MyButton>("button");
        button.background = Go("background", button.gameObject).AddComponent<UISprite>();
        button.background.spriteName = "Btn_PlayOff";
        button.label = Go("label", button.gameObject).AddComponent<UILabel>();
        // With computeLabel set, the label gets a green channel of 20/255 at start. It turns black
        // while pressed and returns to that colour on release, as the sprite name swaps Off for On
        // and back.
        button.computeLabel = true;
        // In the test host the Android position is expected to be applied, not the iOS one.
        RepositionMe moved = Attach<RepositionMe>("moved");
        moved.PositionAndroid = new Vector3(12, -34, 0);
        moved.PositionIOS = new Vector3(1, 1, 1);
        // CameraRatio changes the camera aspect from 1.5 to 0.6. KillMeIfNotIos destroys its own
        // object, which then compares equal to null.
        CameraRatio ratio = Attach<CameraRatio>("camera");
        Camera camera = ratio.gameObject.AddComponent<Camera>();
        camera.aspect = 1.5f;
        GameObject doomed = Attach<KillMeIfNotIos>("doomed").gameObject;
        foreach (Component c in new Component[] { button, moved, ratio })
            c.gameObject.SetActive(true);
        doomed.SetActive(true);
        // One frame step runs Start on all four components.
        EngineHost.Step(Player.Frame);

        Color off = button.label.color;
        Assert.Equal(20f / 255, off.g, 4);
        button.gameObject.SendMessage("OnPress", true);
        Assert.Equal("Btn_PlayOn", button.background.spriteName);
        Assert.Equal(new Color(0, 0, 0), button.label.color);
        button.gameObject.SendMessage("OnPress", false);
        Assert.Equal("Btn_PlayOff", button.background.spriteName);
        Assert.Equal(off, button.label.color);
        Assert.Equal(new Vector3(12, -34, 0), moved.transform.localPosition);
        Assert.Equal(0.6f, camera.aspect);
        Assert.True(doomed == null);
    }

    // ---- helpers ----

    /// <summary>A component on a new inactive object, as a scene holds it before it loads: set
    /// its fields, then SetActive(true) runs Awake; Start runs on the next frame.</summary>
    static T Attach<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Makes an active object, parented under the given one; a null parent leaves it at the scene
    /// root.
    /// </summary>
    static GameObject Go(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Copies the children into a list so Assert.All can iterate over them.
    /// </summary>
    static List<Transform> Children(Transform t)
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
            children.Add(t.GetChild(i));
        return children;
    }

    /// <summary>
    /// Reads a private int instance field by reflection. A wrong name makes GetField return null,
    /// and the call then throws.
    /// </summary>
    static int Field(object o, string name)
    {
        return (int)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    /// <summary>An animation of one frame sprite per name, 10 frames each; sprite i has scale
    /// i+1 and a collider of size 10(i+1) centred at (0, i+1).</summary>
    static UIAnim Anim(string name, params string[] sprites)
    {
        UIAnim anim = new UIAnim();
        anim.name = name;
        for (int i = 0; i < sprites.Length; i++)
        {
            UIFrameSprite frame = new UIFrameSprite();
            frame.sprite = sprites[i];
            frame.nbFrames = 10;
            frame.scale = new Vector3(i + 1, i + 1, 1);
            frame.sizeCollider = new Vector3(10 * (i + 1), 10 * (i + 1), 0);
            frame.centerCollider = new Vector3(0, i + 1, 0);
            anim.listFrameSprite.Add(frame);
        }
        return anim;
    }

    /// <summary>Counts the callbacks it is sent.</summary>
    class Receiver : MonoBehaviour
    {
        /// <summary>
        /// calls counts the "done" messages and from keeps the last sender. done is private and is
        /// reached only by the name passed as a callback string.
        /// </summary>
        public int calls;
        public GameObject from;

        void done(GameObject sender)
        {
            calls++;
            from = sender;
        }
    }
}
