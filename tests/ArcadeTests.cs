/*
 * Plays arcade mode through the loaded scene as a player would: it taps named buttons, types rows
 * and lets game time pass with Player.Wait, then checks the scene and the private state of
 * GameCamera. Private fields such as wordAct, lineAct and randomAct are read by reflection through
 * Field, so a renamed field makes the test throw rather than read a wrong value. Each test starts
 * from the home screen with StartArcade, and many set bonus stocks directly in Values before
 * opening the bonus stone. Timed checks (lives, bubble, time attack) rely on the waits staying in
 * the order written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The arcade game played through the scene (lives, bonus stone, bonuses, the
/// random bubble and its penalties, the arcade tutorial).</summary>
public class ArcadeTests : GameTest
{
    /// <summary>
    /// Looked up again on each access, so it follows whichever scene is loaded at the time.
    /// </summary>
    static GameCamera Game
    {
        get { return Camera.main.GetComponent<GameCamera>(); }
    }

    static T Field<T>(string name)
    {
        // A misspelled name gives a null FieldInfo, and GetValue then throws; a field of another
        // type makes the cast throw InvalidCastException.
        return (T)typeof(GameCamera).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
    }

    static string Word
    {
        // The answer as the game stores it; where letters are typed or compared with keys, the
        // tests pass it through Naked first.
        get { return Field<string>("wordAct"); }
    }

    /// <summary>Home → arcade → difficulty. The tutorial checkbox is unticked first (that unlocks
    /// arcade); with tutorial it is ticked again, which turns the tutorials back on.</summary>
    static void StartArcade(string difficulty = "btn_kid", bool tutorial = false, string lang = "en_US.UTF-8")
    {
        Start(lang);
        Player.Tap("btn_settings");
        Player.Wait(2);
        // The first tap unticks the box, which unlocks arcade; the optional second tap ticks it
        // again.
        Player.Tap("tutoSettings");
        if (tutorial)
            Player.Tap("tutoSettings");
        Player.Back();
        Player.Wait(2);
        Player.Tap("btn_play");
        Player.Wait(2);
        Player.Tap("btn_arcade");
        Player.Wait(2);
        Player.Tap(difficulty);
        // The four-second wait lets the game panel come up with its first word before the test
        // reads Word.
        Player.Wait(4);
    }

    /// <summary>A row of the word's length made of letters the word does not hold; skip takes
    /// other letters.</summary>
    static string WrongRow(int skip = 0)
    {
        // Walks the fixed letter order, drops every letter of Naked(Word), skips `skip` of the
        // rest and takes Word.Length letters. For HELP the rest starts Q Z X J K V W Y, so
        // WrongRow() is QZXJ and WrongRow(4) is KVWY. If too few letters remain, the row comes out
        // shorter than the word.
        return new string("QZXJKVWYFGHBMPCDLNRTSAEIOU".Where(c => !Naked(Word).Contains(c)).Skip(skip).Take(Word.Length).ToArray());
    }

    static void FailWord()
    {
        // Six wrong rows, one second apart, fill all six attempt rows of the grid, so the word
        // counts as failed.
        for (int i = 0; i < 6; i++)
        {
            Player.Type(WrongRow());
            Player.Wait(1);
        }
    }

    static KeyScript Cell(int position)
    {
        // The grid stores the current attempt row last: for a four-letter word at lineAct 1,
        // position 2 is child (5 - 1) * 4 + 2 = 18. lineAct is read at each call, so the same
        // position refers to another row once the game moves on.
        int index = (5 - Field<int>("lineAct")) * Word.Length + position;
        return Game.GameGrid.transform.GetChild(index).GetComponent<KeyScript>();
    }

    static List<KeyScript> Keys
    {
        get
        {
            // Rebuilt on every access, so the flags read afterwards are the keys' current ones.
            List<KeyScript> keys = new List<KeyScript>();
            for (int i = 0; i < Game.KeyboardGrid.transform.childCount; i++)
                keys.Add(Game.KeyboardGrid.transform.GetChild(i).GetComponent<KeyScript>());
            // The back key and any key whose letter is "#" are left out of every count and lookup
            // below.
            return keys.Where(k => !k.isBack && k.getLetter() != "#").ToList();
        }
    }

    static KeyScript Key(char letter)
    {
        // First throws InvalidOperationException when no remaining key shows that letter.
        return Keys.First(k => k.getLetter() == letter.ToString());
    }

    static string Counter(GameObject button)
    {
        // The text of the LabelCompteur child label, which the tests compare with the stock in
        // Values.
        return button.transform.FindChild("LabelCompteur").GetComponent<UILabel>().text;
    }

    static void OpenStone()
    {
        // The same button closes the stone again, as the stone test shows.
        Player.Tap("btn_All");
        Player.Wait(2);
    }

    [Fact]
    public void LivesFallOnFailedWordsAndTheEndScreenComesAtZero()
    {
        StartArcade();
        // Logging in lets the end of the game push the best score to GameServices, checked at the
        // end of this test.
        PluginScript.Instance.GPGSLogin();
        Assert.True(Active("livePointsSprite0") && Active("livePointsSprite1") && Active("livePointsSprite2"));
        Player.Type(Naked(Word));
        Player.Wait(5);
        FailWord();
        Player.Wait(0.5f);
        // Half a second after the failed word the third life sprite is still visible but fading
        // (alpha below 1) and moving down from y 288; one second later it is gone.
        Assert.True(Get<UITexture>("livePointsSprite2").alpha < 1);
        Assert.True(Game.livePointsSprite[2].transform.localPosition.y < 288);
        Player.Wait(1);
        Assert.False(Active("livePointsSprite2"));
        Assert.True(Active("livePointsSprite1"));
        Player.Wait(3);
        // Skip(1) followed by Single means exactly two entries: the found word and the failed one.
        Assert.Single(Field<List<string>>("wordsFound").Skip(1));
        Assert.Equal(0, Field<int>("lineAct"));
        Player.Type(Naked(Word));
        Player.Wait(5);
        Assert.Equal(new[] { 1, 1, 0 }, Field<int[]>("nbWordsDiscovered"));
        FailWord();
        Player.Wait(5);
        // This third failed word takes the last of the three lives, so the end screen replaces the
        // game panel.
        FailWord();
        Player.Wait(6);
        Assert.True(Active("PanelGoodJob"));
        Assert.False(Active("PanelGame"));
        Assert.True(PlayerPrefs.GetInt("bestscorearcadekid", 0) > 0);
        // Index 4 of the stubbed best scores holds arcade kid; classic kid uses index 0.
        Assert.Equal(PlayerPrefs.GetInt("bestscorearcadekid", 0), AndroidPlugin.GameServices.bestScores[4]);
    }

    [Fact]
    public void BonusStoneSlidesInWithTheStockAndOutAgain()
    {
        StartArcade();
        // The stock is set before the stone opens so that the counter label shows it.
        Values.nbVision = 2;
        Assert.False(Active("btn_Vision"));
        OpenStone();
        Assert.True(Active("btn_LettreMagique") && Active("btn_Apparition") && Active("btn_Finnish") && Active("btn_Vanish"));
        Assert.Equal("2", Counter(Game.btn_Vision));
        Assert.Equal("0", Counter(Game.btn_Finnish));
        // The open stone rests at y 200 and the closed one at 380; one second after the closing
        // tap the buttons are still shown while it slides.
        Assert.Equal(200, Game.bonus_stone.transform.localPosition.y);
        Player.Tap("btn_All");
        Player.Wait(1);
        Assert.True(Active("btn_Vision"));
        Player.Wait(1);
        Assert.False(Active("btn_Vision") || Active("btn_LettreMagique"));
        Assert.Equal(380, Game.bonus_stone.transform.localPosition.y);
    }

    [Fact]
    public void OpeningTheStoneSendsTheBubbleAwayFirst()
    {
        StartArcade();
        // The bubble is launched directly so the test need not wait the hundred seconds the game
        // needs before it rolls one.
        Game.LaunchBubble();
        Player.Wait(2);
        OpenStone();
        // Opening the stone clears randomAct to -1, hides the bubble, and sends the bubble to the
        // same y 380 the closed stone uses.
        Assert.Equal(-1, Field<int>("randomAct"));
        Assert.False(Active("randomSprite"));
        Assert.True(Active("btn_Vision"));
        Player.Wait(1);
        Assert.Equal(380, Game.randomItem.transform.localPosition.y);
        Assert.Equal(200, Game.bonus_stone.transform.localPosition.y);
    }

    [Fact]
    public void LettreMagiqueRevealsTheFirstUnfoundLetterFromStockAndNothingAtZero()
    {
        StartArcade();
        Values.nbLettreMagique = 2;
        PluginScript.Instance.GPGSLogin();
        OpenStone();
        Player.Tap("btn_LettreMagique");
        // Each use takes one from the stock in Values and the counter label follows.
        Assert.Equal(1, Values.nbLettreMagique);
        Assert.Equal("1", Counter(Game.btn_LettreMagique));
        // Position 0 is already given at the start, so the first unfound letter is position 1; the
        // matching keyboard key is marked found as well.
        Assert.True(Cell(1).found);
        Assert.Equal(Word[1].ToString(), Cell(1).getLetter());
        Assert.True(Key(Naked(Word)[1]).found);
        var stored = (Dictionary<int, byte[]>)typeof(AndroidPlugin.GameServices.AppState).GetField("stored", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // The stored cloud slot 0 holds the new stock, 1, as a 32-bit int at byte offset 4.
        Assert.Equal(1, BitConverter.ToInt32(stored[0], 4));
        // Positions 0 and 1 are typed right and position 2 gets a letter the word does not hold.
        Player.Type(Naked(Word).Substring(0, 2) + WrongRow().Substring(0, 1));
        Player.Tap("btn_LettreMagique");
        // The revealed letter does not replace the typed wrong letter at position 2; it is placed
        // at position 2 of the next row, child 4 * Length + 2.
        Assert.NotEqual(Word[2].ToString(), Cell(2).getLetter());
        Assert.Equal(Word[2].ToString(), Game.GameGrid.transform.GetChild(4 * Word.Length + 2).GetComponent<KeyScript>().getLetter());
        // The stock is 0 after the second use, so this tap must reveal nothing: letterFound[3]
        // stays false.
        Player.Tap("btn_LettreMagique");
        Assert.Equal(0, Values.nbLettreMagique);
        Assert.False(Field<bool[]>("letterFound")[3]);
    }

    [Fact]
    public void ApparitionMarksTheUnfoundLettersOnTheKeyboard()
    {
        StartArcade("btn_normal");
        Values.nbApparition = 1;
        // No key is marked almost before the bonus is used.
        Assert.DoesNotContain(Keys, k => k.almost);
        OpenStone();
        Player.Tap("btn_Apparition");
        Assert.Equal(0, Values.nbApparition);
        foreach (KeyScript key in Keys)
            Assert.Equal(Naked(Word).Substring(1).Contains(key.getLetter()) && key.getLetter() != Naked(Word).Substring(0, 1), key.almost);
    }

    [Fact]
    public void FinnishFillsTheRowWithTheAnswer()
    {
        StartArcade();
        Values.nbFinnish = 1;
        OpenStone();
        Player.Tap("btn_Finnish");
        Assert.Equal(0, Values.nbFinnish);
        // Word keeps any accents; every key of Naked(Word) is also marked found.
        for (int i = 0; i < Word.Length; i++)
            Assert.Equal(Word[i].ToString(), Cell(i).getLetter());
        Assert.All(Naked(Word), c => Assert.True(Key(c).found));
    }

    [Fact]
    public void VanishRemovesEightKeysNotInTheWordTwiceAWordAtMost()
    {
        StartArcade();
        Values.nbVanish = 3;
        OpenStone();
        Player.Tap("btn_Vanish");
        // One use removes eight keys; with a stock of three, the second and third uses in the same
        // word together add only eight more, so the third is refused.
        Assert.Equal(8, Keys.Count(k => k.removed));
        Player.Tap("btn_Vanish");
        Player.Tap("btn_Vanish");
        Assert.Equal(16, Keys.Count(k => k.removed));
        // No removed key holds a letter of the word.
        Assert.DoesNotContain(Keys, k => k.removed && Naked(Word).Contains(k.getLetter()));
    }

    [Fact]
    public void VisionShowsSixWordsWithTheAnswerForFiveSecondsAndBlocksTyping()
    {
        StartArcade();
        Values.nbVision = 1;
        Values.nbFinnish = 1;
        // One letter is typed before Vision, so letterAct starts at 1.
        Player.Type(Naked(Word).Substring(0, 1));
        OpenStone();
        Player.Tap("btn_Vision");
        PopupMessage vision = Game.PanelGame.GetComponentsInChildren<PopupMessage>().Single();
        string[] words = vision.label.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        // The popup lists six words, one per line; each has the answer's length and first letter,
        // and one of them is the answer.
        Assert.Equal(6, words.Length);
        Assert.Contains(Word, words);
        Assert.All(words, w => Assert.True(w.Length == Word.Length && w[0] == Word[0]));
        Player.Type(Naked(Word).Substring(1, 2));
        // Typing while the popup shows is ignored, so letterAct stays 1.
        Assert.Equal(1, Field<int>("letterAct"));
        // Finnish would first clear the typed letter, which Vision blocks: it is refused.
        Assert.True(Task.Run(() => Player.Tap("btn_Finnish")).Wait(10000));
        Assert.Equal(1, Values.nbFinnish);
        Player.Wait(5);
        // After five seconds the popup is gone and typing works again: two letters take letterAct
        // from 1 to 3.
        Assert.Empty(Game.PanelGame.GetComponentsInChildren<PopupMessage>());
        Player.Type(Naked(Word).Substring(1, 2));
        Assert.Equal(3, Field<int>("letterAct"));
    }

    [Fact]
    public void StoredBonusesUsedAreCountedAndPushedAtTheGamesEnd()
    {
        StartArcade();
        PluginScript.Instance.GPGSLogin();
        Values.nbLettreMagique = 1;
        Values.nbVanish = 1;
        OpenStone();
        Player.Tap("btn_LettreMagique");
        Player.Tap("btn_Vanish");
        // Each failed word costs one life; after the third the game ends, and the six-second wait
        // lets the end screen open.
        for (int life = 0; life < 3; life++)
        {
            FailWord();
            Player.Wait(6);
        }
        Assert.True(Active("PanelGoodJob"));
        // Each achievement read from the GameServices stub has one step, counted from the two
        // bonuses used from stock.
        Assert.Equal(1, AndroidPlugin.GameServices.Achievements.kept.Find(a => a.id == "achievement_26").currentSteps);
        Assert.Equal(1, AndroidPlugin.GameServices.Achievements.kept.Find(a => a.id == "achievement_29").currentSteps);
    }

    [Fact]
    public void BubbleRollsOncePerEvenSecond()
    {
        StartArcade();
        // Waits until bubbleTimer is just under 102, then steps one frame at a time until it
        // reaches 102.
        Player.Wait(101.9f - Field<float>("bubbleTimer"));
        while (Field<float>("bubbleTimer") < 102)
            Player.Wait(Player.Frame);
        int frames = 0;
        // For every frame whose bubbleTimer truncates to 102, triedAtThisSecond must stay set.
        // Counting more than 25 such frames shows the test watched most of that second rather than
        // a few frames.
        for (; (int)Field<float>("bubbleTimer") == 102; frames++)
        {
            Assert.True(Field<bool>("triedAtThisSecond"));
            Player.Wait(Player.Frame);
        }
        Assert.True(frames > 25);
    }

    [Fact]
    public void BubbleCyclesItsIconAndATapAppliesItAfterASecond()
    {
        StartArcade();
        Game.LaunchBubble();
        HashSet<string> icons = new HashSet<string>();
        // Thirty samples a tenth of a second apart (three seconds in all) must show more than
        // three different icons.
        for (int i = 0; i < 30; i++)
        {
            Player.Wait(0.1f);
            icons.Add(Game.randomSprite.spriteName);
        }
        Assert.True(icons.Count > 3);
        // y 195 is where the bubble sits while shown; hidden, it goes back to 380.
        Assert.Equal(195, Game.randomItem.transform.localPosition.y);
        Player.Tap("randomItem");
        // randomAct holds the icon picked at the tap; the logo is still hidden after 0.5 s and
        // shown after 1.1 s.
        int icon = Field<int>("randomAct");
        Player.Wait(0.5f);
        Assert.False(Active("spriteLogo"));
        Player.Wait(0.6f);
        Assert.True(Active("spriteLogo"));
        // Icon index plus one, in two digits: icon 0 gives Icons_Random01.
        Assert.Equal("Icons_Random" + (icon + 1).ToString("00"), Game.spriteLogo.spriteName);
        // Icons 0 to 4 count as bonuses and the others as penalties.
        Assert.Equal(1, Field<int>(icon < 5 ? "bonusUsed" : "malusUsed"));
        Assert.Equal(1, Values.nbBubblePopped);
        Assert.Equal(0, Values.nbLettreMagique + Values.nbApparition + Values.nbFinnish + Values.nbVanish + Values.nbVision);
        // Six seconds later the logo is hidden again and the bubble is back at y 380.
        Player.Wait(6);
        Assert.False(Active("spriteLogo"));
        Assert.Equal(380, Game.randomItem.transform.localPosition.y);
    }

    [Fact]
    public void UntappedBubbleGoesAwayAfterTenSecondsAndCountsAsSaved()
    {
        StartArcade();
        Game.LaunchBubble();
        // Still shown after ten seconds, gone by twelve, and counted as saved rather than popped.
        Player.Wait(10);
        Assert.True(Active("randomSprite"));
        Player.Wait(2);
        Assert.False(Active("randomSprite"));
        Assert.Equal(1, Values.nbBubbleSaved);
        Assert.Equal(380, Game.randomItem.transform.localPosition.y);
    }

    [Fact]
    public void BubbleRollsOnlyAfterAHundredSecondsOfPlay()
    {
        StartArcade();
        // Half a second before bubbleTimer reaches 100 no bubble has rolled.
        Player.Wait(99.5f - Field<float>("bubbleTimer"));
        Assert.Equal(-1, Field<int>("randomAct"));
        // Then checks once a second until randomAct is set. The 1200 bound stops the loop, so a
        // bubble that never rolls fails the assert below instead of hanging.
        for (int played = 100; Field<int>("randomAct") == -1 && played < 1200; played++)
            Player.Wait(1);
        Assert.NotEqual(-1, Field<int>("randomAct"));
    }

    [Fact]
    public void TimeAttackCountsDownTwentySecondsPerRowPulsesAndBurnsTheRow()
    {
        StartArcade();
        // The time attack is started directly; after one second the timer label is shown and the
        // keyboard timer sits at y -230.
        Game.ShowTimeAttack();
        Player.Wait(1);
        Assert.True(Active("labelTimer"));
        Assert.Equal(-230, Game.keyboardTimer.transform.localPosition.y);
        Player.Wait(10);
        // A full row typed at about ten seconds moves to row 1 and resets the count to 20, so one
        // second later the label reads 19.
        Player.Type(WrongRow());
        Player.Wait(1);
        Assert.Equal(1, Field<int>("lineAct"));
        Assert.Equal("19", Game.labelTimer.text);
        // About five seconds are left, so the label pulses and the row is not yet burnt.
        Player.Wait(14);
        Assert.True(Game.labelTimer.GetComponent<TweenScale>().enabled);
        Assert.Equal(1, Field<int>("lineAct"));
        // Below 3 s the fast pulse goes on; the slow one does not start again over it.
        Player.Wait(4);
        // About one second is left: the pulse runs at 0.25 s per beat.
        Assert.Equal(0.25f, Game.labelTimer.GetComponent<TweenScale>().duration);
        Player.Wait(2);
        // Once the count runs out the row is burnt: lineAct goes to 2 and the first cell of row 1
        // (child 4 * Length) is marked removed.
        Assert.Equal(2, Field<int>("lineAct"));
        Assert.True(Game.GameGrid.transform.GetChild(4 * Word.Length).GetComponent<KeyScript>().removed);
    }

    [Fact]
    public void ComplicationBurnsTheRowsToAFailedWordAndReverseTurnsTheKeys()
    {
        StartArcade();
        // One call burns row 0 (child 5 * Length + 1 is removed) and moves lineAct to 1; the new
        // row still starts with the given first letter.
        Game.complication(false);
        Assert.Equal(1, Field<int>("lineAct"));
        Assert.True(Game.GameGrid.transform.GetChild(5 * Word.Length + 1).GetComponent<KeyScript>().removed);
        Assert.Equal(Word.Substring(0, 1), Cell(0).getLetter());
        // Five more calls burn all six rows, which fails the word.
        for (int i = 1; i < 6; i++)
            Game.complication(false);
        // The grid is locked while the failed word shows: typing goes nowhere.
        Player.Type(WrongRow());
        Assert.Empty(EngineHost.errors);
        Player.Wait(4);
        // Four seconds later one of the three lives is gone and the next word starts at row 0.
        Assert.Equal(2, Field<int>("lifePoints"));
        Assert.Equal(0, Field<int>("lineAct"));
        Game.reverse();
        // After reverse, every key label's rotation reads 180 in z.
        Assert.All(Keys, k => Assert.Equal(180, k.letterLabel.transform.localRotation.z));
    }

    /// <summary>A drawn word, and one whose accented first letter's base letter is not in it plain:
    /// the keys of the base letters are lit, and the first letter's key stays placed.</summary>
    [Theory]
    [InlineData("en_US.UTF-8", null)]
    [InlineData("fr_FR.UTF-8", "ÉTUDIANT")]
    public void MemoryShowsOnlyTheWordsLettersForTwoSecondsAndTakesNoInput(string lang, string word)
    {
        StartArcade("btn_normal", lang: lang);
        if (word != null)
        {
            // Puts a chosen word in place of the drawn one and lays it out again through the
            // private newWord; the frame wait lets the scene update.
            typeof(GameCamera).GetField("wordAct", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game, word);
            typeof(GameCamera).GetMethod("newWord", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, null);
            Player.Wait(Player.Frame);
        }
        Game.Memory();
        // During Memory, exactly the keys whose letters are in Naked(Word) are found, and typing
        // leaves letterAct at 0.
        Assert.All(Keys, k => Assert.Equal(Naked(Word).Contains(k.getLetter()), k.found));
        Player.Type(Naked(Word).Substring(0, 1));
        Assert.Equal(0, Field<int>("letterAct"));
        Player.Wait(2.5f);
        // After 2.5 s only the key of the first letter stays found, and the same letter can now be
        // typed.
        Assert.Equal(new[] { Naked(Word).Substring(0, 1) }, Keys.Where(k => k.found).Select(k => k.getLetter()));
        Player.Type(Naked(Word).Substring(0, 1));
        Assert.Equal(1, Field<int>("letterAct"));
    }

    /// <summary>The keys as show prints them.</summary>
    static string[] KeysShown()
    {
        // Single throws unless Show prints exactly one line starting with "  keys:"; the seven
        // characters of that prefix are dropped before splitting.
        string keys = Player.Show().Split('\n').Single(l => l.StartsWith("  keys:"));
        return keys.Substring(7).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void ShowPrintsTheKeysAsTheyLookDuringMemoryAndAfterVoleur()
    {
        StartArcade();
        // Two right letters and two wrong ones make the first row of a four-letter kid word, and
        // WrongRow(2) makes the second, so the two rows use different wrong letters.
        string typed = Naked(Word).Substring(0, 2) + WrongRow().Substring(0, 2) + WrongRow(2);
        Player.Type(typed.Substring(0, 4));
        Player.Wait(2);
        Player.Type(typed.Substring(4));
        Player.Wait(2);
        string[] before = KeysShown();
        Game.Memory();
        string[] during = KeysShown();
        // Keys are compared by position, so Show must list them in the same order before and
        // during Memory: keys of the word's letters are shown as "letter=" and the rest are
        // unchanged.
        for (int i = 0; i < before.Length; i++)
        {
            if (Naked(Word).Contains(before[i].Substring(0, 1)))
                Assert.StartsWith(before[i].Substring(0, 1) + "=", during[i]);
            else
                Assert.Equal(before[i], during[i]);
        }
        Player.Wait(3);
        Game.Voleur();
        string left = Field<string>("alltyped");
        // Letters typed earlier that are no longer in alltyped are the stolen ones; each must
        // still be shown among the keys.
        string[] stolen = typed.Where(c => !left.Contains(c)).Select(c => c.ToString()).ToArray();
        Assert.NotEmpty(stolen);
        Assert.All(stolen, letter => Assert.Contains(letter, KeysShown()));
    }

    [Fact]
    public void VoleurDarkensTheScreenAndStealsTypedLetters()
    {
        StartArcade("btn_normal");
        // Normal words have 7 or 8 letters, so WrongRow and WrongRow(Word.Length) give two rows
        // with no letter in common.
        string row = WrongRow() + WrongRow(Word.Length);
        Player.Type(WrongRow());
        Player.Wait(2);
        Player.Type(WrongRow(Word.Length));
        Player.Wait(2);
        Game.Voleur();
        Assert.True(Active("blackPrefab"));
        string left = Field<string>("alltyped");
        string stolen = new string((Naked(Word).Substring(0, 1) + row).Where(c => !left.Contains(c)).ToArray());
        // The letters stolen are taken from the given first letter and both typed rows: exactly
        // three, none left in any grid cell, each with a black key label.
        Assert.Equal(3, stolen.Length);
        for (int i = 0; i < Game.GameGrid.transform.childCount; i++)
            Assert.DoesNotContain(Game.GameGrid.transform.GetChild(i).GetComponent<KeyScript>().getLetter(), stolen.Select(c => c.ToString()));
        Assert.All(stolen, c => Assert.Equal(new Color(0, 0, 0), Key(c).letterLabel.color));
        // The dark overlay is gone after about two seconds.
        Player.Wait(2.1f);
        Assert.False(Active("blackPrefab"));
    }

    static void AssertArrowAt(GameObject button)
    {
        // The arrow is matched on x only, against the button's local position.
        Assert.True(Game.tutoArrow.gameObject.activeInHierarchy);
        Assert.Equal(button.transform.localPosition.x, Game.tutoArrow.transform.localPosition.x);
    }

    [Fact]
    public void ArcadeTutorialPointsAtEachBonusInTurnAndEndsOnTheThirdWord()
    {
        StartArcade("btn_normal", true);
        Values.nbVision = 1;
        // The tutorial plays a fixed sequence of words: BONUS, then VISION, then SOLUTION.
        Assert.Equal("BONUS", Word);
        Player.Type("BORED");
        Player.Wait(1);
        Assert.True(Active("btn_LettreMagique"));
        // Vision is not the bonus pointed at yet, so the tap is refused and the stock stays 1;
        // typing is also blocked.
        Player.Tap("btn_Vision");
        Assert.Equal(1, Values.nbVision);
        Player.Type("B");
        Assert.Equal(0, Field<int>("letterAct"));
        Player.Wait(2);
        AssertArrowAt(Game.btn_LettreMagique);
        Player.Tap("btn_LettreMagique");
        // BORED placed B and O, so the first unfound letter is N at position 2.
        Assert.Equal("N", Cell(2).getLetter());
        Player.Wait(3.5f);
        AssertArrowAt(Game.btn_Vanish);
        Player.Tap("btn_Vanish");
        Assert.Equal(8, Keys.Count(k => k.removed));
        Player.Wait(2);
        AssertArrowAt(Game.btn_Apparition);
        Player.Tap("btn_Apparition");
        // After B, O and N are placed, U and S are the letters still to find, and Apparition marks
        // both.
        Assert.True(Key('U').almost && Key('S').almost);
        Player.Wait(3.5f);
        Player.Type("BONUS");
        Player.Wait(5);
        Assert.Equal("VISION", Word);
        Player.Type("VISITS");
        Player.Wait(1);
        AssertArrowAt(Game.btn_Vision);
        Player.Tap("btn_Vision");
        Assert.Contains("VISION", Game.PanelGame.GetComponentsInChildren<PopupMessage>().Single().label.text);
        Player.Wait(5.5f);
        Player.Type("VISION");
        Player.Wait(5);
        Assert.Equal("SOLUTION", Word);
        Player.Type("SHUFFLED");
        Player.Wait(1);
        AssertArrowAt(Game.btn_Finnish);
        Player.Tap("btn_Finnish");
        Assert.Equal("SOLUTION", string.Concat(Enumerable.Range(0, 8).Select(i => Cell(i).getLetter())));
        Player.Wait(3.5f);
        Player.Type("SOLUTION");
        Player.Wait(1);
        Assert.False(Values.showTutoArcade);
        // The tutorial flag is saved as 0 to the prefs file, whose lines are name, tab, value.
        Assert.Contains("tutoArcade\t0", System.IO.File.ReadAllLines(prefs));
    }
}
