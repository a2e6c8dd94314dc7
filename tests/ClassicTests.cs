// Classic game, played through the scene, then the rules it rests on
// (the row check, the score popup, scoring and coins).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ClassicTests : GameTest
{
    /// <summary>
    /// Marks compares colours with Equals, component for component, so these must match the game's
    /// colours exactly: Placed has green 150/255 and Almost green 87/255.
    /// </summary>
    static readonly Color Placed = new Color(0, 150 / 255.0f, 0);
    static readonly Color Almost = new Color(1, 87 / 255.0f, 0);
    static readonly Color Red = new Color(1, 0, 0);

    static GameCamera Game
    {
        get { return Camera.main.GetComponent<GameCamera>(); }
    }

    static FieldInfo Info(string name)
    {
        // Returns null for a wrong name, so Field and SetValue then throw.
        return typeof(GameCamera).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
    }

    static T Field<T>(string name)
    {
        return (T)Info(name).GetValue(Game);
    }

    static string Word
    {
        get { return Field<string>("wordAct"); }
    }

    /// <summary>A classic game started from the home screen with that difficulty button.</summary>
    static void Play(string difficulty, bool tutorial = false, string lang = "en_US.UTF-8")
    {
        Start(lang);
        // Values.showTuto is cleared before the play button so the classic tutorial does not start
        // unless asked for.
        if (!tutorial)
            Values.showTuto = false;
        Player.Tap("btn_play");
        Player.Wait(3);
        Player.Tap("btn_classic");
        Player.Wait(3);
        Player.Tap(difficulty);
        Player.Wait(4);
        // Four seconds after the difficulty tap the game must be running; later asserts assume it.
        Assert.True(Game.isPlaying);
    }

    /// <summary>Cell i of attempt row (0 = first attempt; the grid stores it last).</summary>
    static KeyScript Cell(int row, int i)
    {
        // For a five-letter word, row 0 is children 25 to 29 and row 5 is children 0 to 4, the top
        // row, where a failed word is shown.
        return Game.GameGrid.transform.GetChild((5 - row) * Word.Length + i).GetComponent<KeyScript>();
    }

    static string Row(int row)
    {
        string s = "";
        for (int i = 0; i < Word.Length; i++)
            s += Cell(row, i).letterLabel.gameObject.activeSelf ? Cell(row, i).getLetter() : "_";
        return s;
    }

    /// <summary>The row's colours: = placed, ? misplaced, ! not a word, . typed or shown only.</summary>
    static string Marks(int row)
    {
        string s = "";
        for (int i = 0; i < Word.Length; i++)
        {
            Color c = Cell(row, i).letterLabel.color;
            // A colour matching none of the three gives ".". For ALLER with LLLLL typed this gives
            // .==..
            s += c.Equals(Placed) ? "=" : c.Equals(Almost) ? "?" : c.Equals(Red) ? "!" : ".";
        }
        return s;
    }

    static KeyScript Key(string letter)
    {
        Transform keys = Game.KeyboardGrid.transform;
        for (int i = 0; i < keys.childCount; i++)
        {
            KeyScript key = keys.GetChild(i).GetComponent<KeyScript>();
            if (!key.isBack && key.getLetter() == letter)
                return key;
        }
        // Null when no key shows the letter, so callers reading found or almost then throw
        // NullReferenceException.
        return null;
    }

    static int Clones(string prefab)
    {
        Transform panel = Game.PanelGame.transform;
        int n = 0;
        for (int i = 0; i < panel.childCount; i++)
            if (panel.GetChild(i).name == prefab + "(Clone)" && panel.GetChild(i).gameObject.activeSelf)
                n++;
        return n;
    }

    /// <summary>Types a row and lets its last letter's tween end, so the row is checked.</summary>
    static void Submit(string letters)
    {
        // Type returns false when the letters are not taken, for example at the home screen.
        Assert.True(Player.Type(letters));
        Player.Wait(1.1f);
    }

    static string Popup()
    {
        // Line breaks become " / " so a whole popup compares as one string. popupTemp is null once
        // the popup is gone, and this then throws.
        return Field<GameObject>("popupTemp").GetComponent<PopupMessage>().label.text.Replace("\n", " / ");
    }

    static void NoErrors()
    {
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void TutorialTakesTheScriptedLettersMarksEachRowAndUnlocksArcade()
    {
        Play("btn_kid", tutorial: true);
        Assert.Equal("HELP", Word);
        // The tutorial takes only its scripted letter: x is ignored and b fills the first cell.
        Player.Type("x");
        Assert.Equal("____", Row(0));
        Player.Type("b");
        Assert.Equal("B___", Row(0));
        // The arrow points at the middle of the next scripted key: key x plus grid x plus half a
        // cell width, compared to three decimals.
        float keyX = Key("E").transform.localPosition.x + Game.KeyboardGrid.transform.localPosition.x + Game.KeyboardGrid.GetComponent<UIGrid>().cellWidth / 2;
        Assert.True(Game.tutoArrow.gameObject.activeSelf);
        Assert.Equal(keyX, Game.tutoArrow.transform.localPosition.x, 3);

        Submit("elt");
        Assert.Equal("BELT", Row(0));
        // BELT against HELP: E and L are placed and B and T are not in the word, so two good and
        // two bad markers show, and they are gone three seconds later.
        Assert.Equal(Placed, Cell(0, 1).letterLabel.color);
        Assert.Equal(Placed, Key("L").letterLabel.color);
        Assert.Equal(2, Clones("prefabTutoGood"));
        Assert.Equal(2, Clones("prefabTutoBad"));
        Player.Wait(3);
        Assert.Equal(0, Clones("prefabTutoGood") + Clones("prefabTutoBad"));

        Submit("path");
        // PATH against HELP: P and H are misplaced and A and T are not in the word, so two almost
        // markers show.
        Assert.Equal(Almost, Cell(1, 0).letterLabel.color);
        Assert.Equal(Almost, Key("H").letterLabel.color);
        Assert.Equal(2, Clones("prefabTutoAlmost"));
        Player.Wait(3);
        Submit("help");
        // Finding HELP ends the tutorial and unlocks arcade, and both are saved to the prefs file.
        Assert.False(Values.showTuto);
        Assert.False(Values.arcadeLocked);
        string[] saved = File.ReadAllLines(prefs);
        Assert.Contains("tuto\t0", saved);
        Assert.Contains("arcadeLocked\t0", saved);
        NoErrors();
    }

    [Fact]
    public void TutorialArrowIsOverTheFirstLetterOnceTheKeyboardHasSlidIn()
    {
        Play("btn_kid", tutorial: true);
        float keyX = Key("B").transform.localPosition.x + Game.KeyboardGrid.transform.localPosition.x + Game.KeyboardGrid.GetComponent<UIGrid>().cellWidth / 2;
        Assert.True(Game.tutoArrow.gameObject.activeSelf);
        Assert.Equal(keyX, Game.tutoArrow.transform.localPosition.x, 3);
    }

    [Fact]
    public void RowsFillAndDeleteAndANonWordIsRedAndCostsTheRowOnNormal()
    {
        Play("btn_normal");
        string word = Word;
        string rest = new string('_', word.Length - 1);
        Assert.Equal(word[0] + rest, Row(0));
        Player.Type("zqz");
        // Typing starts at position 0 over the given letter; deleting three letters brings the
        // given letter back.
        Assert.Equal("ZQZ", Row(0).Substring(0, 3));
        Player.Del();
        Player.Del();
        Player.Del();
        Assert.Equal(word[0] + rest, Row(0));

        string nonWord = string.Concat(Enumerable.Repeat("ZQ", 5)).Substring(0, word.Length);
        Assert.True(Player.Type(nonWord));
        // The row is checked only when the last letter's tween ends: lineAct is still 0 until the
        // 1.1 s wait.
        Assert.Equal(0, Field<int>("lineAct"));
        Player.Wait(1.1f);
        Assert.Equal(1, Field<int>("lineAct"));
        Assert.Equal(new string('!', word.Length), Marks(0));
        Assert.Equal(word[0] + rest, Row(1));

        // The first dictionary word of the same length that is not the answer, so the row is a
        // real word and gets normal marks.
        string other = Loader.getAllWords().First(w => w.Length == word.Length && w != word);
        Submit(other);
        Assert.Equal(2, Field<int>("lineAct"));
        for (int i = 0; i < word.Length; i++)
        {
            char mark = Marks(1)[i];
            // = appears exactly where the letters match, those keys turn Placed, and letters
            // absent from the word get no colour.
            Assert.Equal(other[i] == Naked(word)[i], mark == '=');
            if (other[i] == Naked(word)[i])
                Assert.Equal(Placed, Key(other[i].ToString()).letterLabel.color);
            else if (!Naked(word).Contains(other[i]))
                Assert.Equal('.', mark);
        }
        NoErrors();
    }

    [Fact]
    public void DifficultiesDrawTheirWordLengthsAndHints()
    {
        // Kid draws 4 letters, easy 4 to 6, normal 7 or 8 and hard 7 to 10; easy shows two letters
        // at the start, the others one.
        foreach (var band in new[] { ("btn_kid", 4, 4), ("btn_easy", 4, 6), ("btn_normal", 7, 8), ("btn_hard", 7, 10) })
        {
            Play(band.Item1);
            string word = Word;
            Assert.InRange(word.Length, band.Item2, band.Item3);
            int shown = Enumerable.Range(0, word.Length).Count(i => Cell(0, i).letterLabel.gameObject.activeSelf);
            Assert.Equal(band.Item1 == "btn_easy" ? 2 : 1, shown);
            if (band.Item1 == "btn_kid")
            {
                // On kid, every letter of the word starts with its key found or almost, and a
                // non-word still uses the row but is not marked red.
                foreach (char c in Naked(word))
                    Assert.True(Key(c.ToString()).found || Key(c.ToString()).almost);
                Submit("zqzq");
                Assert.Equal(1, Field<int>("lineAct"));
                Assert.DoesNotContain("!", Marks(0));
            }
            NoErrors();
            // Each band loads a fresh game, so the scene is unloaded before the next Play.
            EngineHost.UnloadAll();
        }
    }

    [Fact]
    public void WordFoundScoresTheRowShowsThePopupAndDrawsTheNextWord()
    {
        Play("btn_kid");
        string first = Word;
        Submit(Naked(first));
        // A word found on the first row scores 100; the next one, found on the second row, scores
        // 80.
        Assert.Equal(new List<int> { 100 }, Field<List<int>>("scoreWords"));
        Assert.Equal("New best score! / Words found : 1 / Score : 100 (+100)", Popup());
        Player.Wait(3.5f);
        // The popup is gone after 3.5 s.
        Assert.True(Field<GameObject>("popupTemp") == null);
        Assert.Equal(1, Field<int[]>("nbWordsDiscovered")[0]);
        Assert.Equal(new List<string> { first }, Field<List<string>>("wordsFound"));

        Submit("zqzq");
        Submit(Naked(Word));
        Assert.Equal(new List<int> { 100, 80 }, Field<List<int>>("scoreWords"));
        Assert.Equal("New best score! / Words found : 2 / Score : 180 (+80)", Popup());
        NoErrors();
    }

    [Fact]
    public void WordFailedAfterSixRowsShowsTheWordThenTheEndScreen()
    {
        Play("btn_kid");
        string word = Word;
        for (int row = 0; row < 6; row++)
            Submit("zqzq");
        for (int i = 0; i < word.Length; i++)
        {
            // Children 0 to Length - 1 form the top row, where the failed word's letters show in
            // Placed.
            KeyScript top = Game.GameGrid.transform.GetChild(i).GetComponent<KeyScript>();
            Assert.Equal(word[i].ToString(), top.getLetter());
            Assert.Equal(Placed, top.letterLabel.color);
        }
        Assert.Equal("The word was : " + word + " / Words found : 0 / Score : 0 (+0)", Popup());
        Assert.False(Active("PanelGoodJob"));
        // The end screen comes about four seconds after the failed word shows.
        Player.Wait(4.1f);
        Assert.True(Active("PanelGoodJob"));
        Assert.False(Active("PanelGame"));
        NoErrors();
    }

    [Fact]
    public void EndScreenPulsesCountsCoinsSavesTheBestAndGoesHome()
    {
        Play("btn_kid");
        PluginScript.Instance.GPGSLogin();
        // At 4 the end screen prints the request to rate and resets the count to 0.
        PlayerPrefs.SetInt("ask4rate", 4);
        Submit(Naked(Word));
        Player.Wait(3.5f);
        for (int row = 0; row < 6; row++)
            Submit("zqzq");
        GoodJob end = Camera.main.GetComponent<GoodJob>();
        string output = Printed(() => Player.Wait(4.1f));
        Assert.Contains("would ask the player to rate", output);
        Assert.Equal(0, PlayerPrefs.GetInt("ask4rate"));
        Assert.True(Active("PanelGoodJob"));

        GameObject[] parts = { end.labelscore.gameObject, end.labeldifficulty.gameObject, end.labelTotal.gameObject, end.coinEarned, end.btnHome };
        int[] shownAt = new int[parts.Length];
        HashSet<string> coins = new HashSet<string>();
        // Records the first frame at which each part shows, stopping when the home button appears
        // or after 400 frames, and keeps every coin value shown on the way.
        for (int frame = 1; frame < 400 && !end.btnHome.activeSelf; frame++)
        {
            Player.Wait(Player.Frame);
            for (int p = 0; p < parts.Length; p++)
                if (shownAt[p] == 0 && parts[p].activeSelf)
                    shownAt[p] = frame;
            if (end.coinEarned.activeSelf)
                coins.Add(end.labelCoinEarned.text);
        }
        for (int p = 1; p < parts.Length; p++)
            Assert.True(shownAt[p] > shownAt[p - 1], "part " + p + " shows after part " + (p - 1));
        // The earned label passes through 10 while counting and ends at 0, with the total at 20.
        Assert.Contains("10", coins);
        Assert.Equal("Score : 100", end.labelscore.text);
        Assert.Equal("Kid : *1", end.labeldifficulty.text);
        Assert.Equal("Total : 100", end.labelTotal.text);
        Assert.Equal("New best score!", end.labelTitre.text);
        Assert.Equal("0", end.labelCoinEarned.text);
        Assert.Equal("20", end.labelCoinTotal.text);
        // The best score is saved to prefs and pushed to GameServices, where index 0 holds classic
        // kid.
        Assert.Equal(100, PlayerPrefs.GetInt("bestscoreclassickid"));
        Assert.Equal(100, AndroidPlugin.GameServices.bestScores[0]);

        Player.Tap("btnHome");
        Player.Wait(2);
        Assert.True(Active("PanelHome"));
        Assert.False(Game.isPlaying);
        NoErrors();
    }

    [Fact]
    public void EndScreenOfAGameWithoutCoinsShowsTheCoinTotal()
    {
        Play("btn_kid");
        // Set after the game starts; with no word found no coins are earned and the total label
        // shows 35 as set.
        Values.totalCoins = 35;
        for (int row = 0; row < 6; row++)
            Submit("zqzq");
        Player.Wait(12);
        GoodJob end = Camera.main.GetComponent<GoodJob>();
        Assert.True(end.coinTotal.activeSelf);
        Assert.Equal("0", end.labelCoinEarned.text);
        Assert.Equal("35", end.labelCoinTotal.text);
    }

    [Fact]
    public void DanishKeyboardHasEachOfItsOwnLettersOnceAndTypesWordsWithThem()
    {
        Play("btn_normal", lang: "da_DK.UTF-8");
        string[] letters = Game.KeyboardGrid.GetComponentsInChildren<KeyScript>().Select(k => k.getLetter()).ToArray();
        // Each of Æ, Ø and Å appears on exactly one key.
        foreach (string letter in new[] { "Æ", "Ø", "Å" })
            Assert.Single(letters, letter);
        // The first dictionary word of the right length holding Æ and Ø; it must be accepted as a
        // word.
        Submit(Loader.getAllWords().First(w => w.Length == Word.Length && w.Contains('Æ') && w.Contains('Ø')));
        Assert.DoesNotContain("!", Marks(0));
    }

    [Fact]
    public void AnAccentedFirstLetterMarksTheKeyOfItsBaseLetter()
    {
        Play("btn_normal", lang: "fr_FR.UTF-8");
        Info("wordAct").SetValue(Game, "ÉCOLIER");
        typeof(GameCamera).GetMethod("newWord", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, null);
        Player.Wait(Player.Frame);
        // The accented É is shown as the given letter, and the key of its base letter E is marked
        // found.
        Assert.Equal("É______", Row(0));
        Assert.True(Key("E").found);
    }

    [Fact]
    public void EndScreenTapSkipsNextStartsAGameAndBackTwiceGoesHome()
    {
        Play("btn_kid");
        Submit(Naked(Word));
        Player.Wait(3.5f);
        for (int row = 0; row < 6; row++)
            Submit("zqzq");
        // At 4.6 s the end screen is still animating, so the total is not shown yet.
        Player.Wait(4.6f);
        GoodJob end = Camera.main.GetComponent<GoodJob>();
        Assert.False(end.labelTotal.gameObject.activeSelf);
        // One touch skips the animation: a frame later the total, the replay button and the coin
        // total of 20 are all shown.
        EngineHost.Touch();
        Player.Wait(Player.Frame);
        Assert.True(end.labelTotal.gameObject.activeSelf);
        Assert.True(end.btnReplay.activeSelf);
        Assert.Equal("20", end.labelCoinTotal.text);

        Player.Tap("btnReplay");
        Player.Wait(1);
        Assert.False(Active("PanelGoodJob"));
        Assert.True(Active("PanelGame"));
        // Replay starts a new game with an empty score list.
        Assert.Empty(Field<List<int>>("scoreWords"));
        for (int row = 0; row < 6; row++)
            Submit("zqzq");
        Player.Wait(4.6f);
        // The first Back finishes the end screen (the home button shows) and the second goes home.
        Player.Back();
        Assert.True(end.btnHome.activeSelf);
        Assert.True(Active("PanelGoodJob"));
        Player.Back();
        Player.Wait(2);
        Assert.False(Active("PanelGoodJob"));
        Assert.True(Active("PanelHome"));
        NoErrors();
    }

    [Fact]
    public void HelpButtonComesAfterThirtySecondsAndPlaysASimilarWordOncePerWord()
    {
        Play("btn_kid");
        string word = Word;
        // Waits until propositionTimer is at 29 s: no help button yet, and by 30.5 s one has
        // appeared.
        Player.Wait(29 - Field<float>("propositionTimer"));
        Assert.Equal(0, Clones("prefabHelp"));
        Player.Wait(1.5f);
        Assert.Equal(1, Clones("prefabHelp"));
        Player.Tap("prefabHelp");
        string help = Row(0);
        // The help plays a word that starts with the answer's first letter and that
        // Loader.isInBloom accepts; the button goes away once used.
        Assert.Equal(Naked(word)[0], help[0]);
        Assert.True(Loader.isInBloom(help));
        Assert.Equal(0, Clones("prefabHelp"));
        Player.Wait(1.1f);
        // After the row check, lineAct is 1 unless the help happened to play the answer.
        Assert.True(Field<int>("lineAct") == 1 || help == Naked(word));
        Player.Wait(32);
        // No help button comes back during the rest of this word, even after 32 more seconds.
        Assert.Equal(0, Clones("prefabHelp"));
        NoErrors();
    }

    [Fact]
    public void TappingACellOfAnEndedWordOpensItsDefinition()
    {
        Play("btn_kid");
        string word = Word;
        Player.Type(Naked(word).Substring(0, 3));
        // Before the word ends, tapping a cell prints no dictionary link.
        Assert.DoesNotContain("wiktionary", Printed(() => Player.Tap(Cell(0, 1).gameObject)));
        Submit(Naked(word).Substring(3));
        string output = Printed(() => Player.Tap(Cell(0, 1).gameObject));
        // Printed captures the console output; the link uses the lower-case word on the English
        // wiktionary.
        Assert.Contains("would open https://en.m.wiktionary.org/wiki/" + word.ToLower(), output);
        NoErrors();
    }

    [Fact]
    public void TapCellOpensTheDefinitionOfAWordFoundOnRowTwo()
    {
        Play("btn_kid");
        string word = Word;
        Submit("zqzq");
        Submit(Naked(word));
        // Rows in this command count from 1: the word was found on the second attempt.
        string output = Printed(() => Player.Execute("tap cell 2 1"));
        Assert.Contains("would open https://en.m.wiktionary.org/wiki/" + word.ToLower(), output);
    }

    [Fact]
    public void GamePushedAsideByThePauseIsNeitherShownNorTypedIntoAtHome()
    {
        Play("btn_kid");
        Player.Tap("btn_pause");
        Player.Wait(1.1f);
        Player.Tap("pauseHomeButton");
        Player.Wait(2);
        string screen = Player.Show();
        // After pausing and going home, Show lists only PanelHome and no grid rows, and typing is
        // refused.
        Assert.StartsWith("panels: PanelHome\n", screen);
        Assert.DoesNotContain("row 1", screen);
        Assert.False(Player.Type("abcd"));
    }

    [Fact]
    public void PauseFreezesTheGameKeepsKeyboardMarksAndResumesOrGoesHome()
    {
        Play("btn_kid");
        string[] found = Game.KeyboardGrid.GetComponentsInChildren<KeyScript>().Where(k => k.found).Select(k => k.getLetter()).ToArray();
        string[] almost = Game.KeyboardGrid.GetComponentsInChildren<KeyScript>().Where(k => k.almost).Select(k => k.getLetter()).ToArray();
        Player.Tap("btn_pause");
        Player.Wait(1.1f);
        Assert.True(Active("PanelPause"));
        Assert.Equal(1f, Game.PanelPause.GetComponent<UITexture>().alpha, 3);
        // propositionTimer must not move during two seconds of pause, to four decimals.
        float timer = Field<float>("propositionTimer");
        Player.Wait(2);
        Assert.Equal(timer, Field<float>("propositionTimer"), 4);

        Player.Tap("musicPause");
        Player.Tap("soundPause");
        Assert.False(Values.musicEnabled);
        Assert.False(Values.soundEnabled);
        // With music turned off, the Music object's AudioSource stops playing.
        Assert.False(Player.Find("Music").GetComponent<AudioSource>().isPlaying);

        Values.allKeyboards before = Values.KeyboardSelected;
        Player.Tap("PauseKeyboardNext");
        Assert.NotEqual(before, Values.KeyboardSelected);
        // Switching layout rebuilds the keyboard from Values.getKeyboard() but keeps each letter's
        // found and almost marks.
        Assert.Equal(Values.getKeyboard()[0], Game.KeyboardGrid.transform.GetChild(0).GetComponent<KeyScript>().getLetter());
        foreach (string letter in found)
            Assert.True(Key(letter).found);
        foreach (string letter in almost)
            Assert.True(Key(letter).almost);
        Player.Tap("PauseKeyboardPrevious");
        Assert.Equal(before, Values.KeyboardSelected);

        Player.Tap("IgStopPause");
        Player.Wait(1.2f);
        Assert.False(Active("PanelPause"));
        // Resuming sets the time scale back to 1 and the game panel back to x 0.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, Game.PanelGame.transform.localPosition.x);

        // Back opens the pause screen and a second Back resumes.
        Player.Back();
        Player.Wait(1.1f);
        Assert.True(Active("PanelPause"));
        Player.Back();
        Player.Wait(1.2f);
        Assert.False(Active("PanelPause"));

        // Pausing the application also opens the pause screen; going home from it ends the game
        // and sets the time scale back to 1.
        Player.Pause(true);
        Player.Wait(1.1f);
        Assert.True(Active("PanelPause"));
        Player.Pause(false);
        Player.Tap("pauseHomeButton");
        Player.Wait(2);
        Assert.True(Active("PanelHome"));
        Assert.False(Game.isPlaying);
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void RowCheckMarksPlacedLettersBeforeMisplacedOnesAndCountsRepeats()
    {
        Play("btn_kid");
        Info("wordAct").SetValue(Game, "ALLER");
        typeof(GameCamera).GetMethod("newWord", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, null);
        // ALLER holds L only at positions 1 and 2, so LLLLL gives .==.. and no L is marked
        // misplaced; the key's icon shows the word holds two L.
        Submit("lllll");
        Assert.Equal(".==..", Marks(0));
        Assert.True(Key("L").found);
        Assert.Equal("Keyboard_MultiKey2", Key("L").icon.spriteName);
        Assert.True(Key("L").icon.gameObject.activeSelf);

        // LXLLX: position 2 is placed, leaving one L for position 0 to take as misplaced (?), so
        // position 3 gets nothing.
        Submit("lxllx");
        Assert.Equal("?.=..", Marks(1));
        NoErrors();
    }

    [Fact]
    public void ScorePopupPrefersNewBestThenFirstTryThenTheCountMessage()
    {
        Play("btn_kid");
        Info("scoreWords").SetValue(Game, new List<int> { 80 });
        // 80 beats the best score of 0, so the popup opens with the new best message.
        Game.showScorePopup(1, true);
        Assert.Equal("New best score! / Words found : 1 / Score : 80 (+80)", Popup());
        Values.bestScoreClassicKid = 1000;
        // With the best at 1000 and the word found on row 0, the first try message is shown.
        Game.showScorePopup(1, true);
        Assert.Equal("First try! / Words found : 1 / Score : 80 (+80)", Popup());
        Info("lineAct").SetValue(Game, 1);
        // With lineAct 1 and 25 words already found, the count becomes 26 and its message is
        // shown.
        Info("nbWordsDiscovered").SetValue(Game, new int[] { 25 });
        Game.showScorePopup(1, true);
        Assert.Equal("Incredible! / Words found : 26 / Score : 80 (+80)", Popup());
        Info("nbWordsDiscovered").SetValue(Game, new int[] { 29 });
        Game.showScorePopup(1, true);
        // At 29 words already found the popup is empty.
        Assert.Equal("", Popup());
        NoErrors();
    }

    [Fact]
    public void EndScoreMultipliesByDifficultyCoinsFollowWordIndexAndRowAndOnlyAHigherBestIsKept()
    {
        Start();
        Values.GameModeSelected = Values.enumGameMode.Classic;
        Values.DifficultySelected = Values.enumDifficulty.Hard;
        GoodJob end = Camera.main.GetComponent<GoodJob>();
        // 60 + 100 = 160, times 4 on hard = 640, which becomes the saved best.
        end.setScore(new List<int> { 60, 100 }, new List<int> { 2, 0 });
        Assert.Equal("Score : 160", end.labelscore.text);
        Assert.Equal("Hard : *4", end.labeldifficulty.text);
        Assert.Equal("Total : 640", end.labelTotal.text);
        Assert.Equal("New best score!", end.labelTitre.text);
        Assert.Equal(640, PlayerPrefs.GetInt("bestscoreclassichard"));
        Assert.Equal((5 + 5 + 3 + 5) * 2, Values.totalCoins);

        // Twelve words of 10 give 120, times 4 = 480, below 640, so the best stays 640.
        end.setScore(Enumerable.Repeat(10, 12).ToList(), Enumerable.Repeat(6, 12).ToList());
        Assert.Equal("Total : 480", end.labelTotal.text);
        Assert.Equal("Good job!", end.labelTitre.text);
        Assert.Equal(640, PlayerPrefs.GetInt("bestscoreclassichard"));
        // totalCoins adds up across calls, so this total includes the 36 from the first call.
        Assert.Equal(36 + (25 + 35 + 20 + 12) * 2, Values.totalCoins);
        NoErrors();
    }
}
