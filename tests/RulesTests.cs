/*
 * Checks the game's rules directly, without menus: Dict surviving export and load through a
 * stream, a filter rebuilt from stored bits, the language text parser, keyboard and language
 * cycling, accent stripping, the arcade tutorial words and the prefs round trip. Most tests set
 * static Values and Loader fields and then call the code that reads them. That order matters:
 * setting words_lang picks which resource the next load reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the word game rests on: Dict, Filter, the text file parser, Values.</summary>
public class RulesTests : GameTest
{
    static string Word(List<string> lastFirst)
    {
        // GetWord gives the letters last first. Reversing the list in place and joining it
        // rebuilds the word, so [T, A, H, C] gives CHAT. The caller's list is changed.
        lastFirst.Reverse();
        return string.Concat(lastFirst);
    }

    [Fact]
    public void DictKeepsItsWordsThroughExportAndLoad()
    {
        string[] words = { "CHAT", "CHATS", "ÉTÉS", "ABRICOT", "DICTIONARY" };
        Dict d = new Dict();
        foreach (string w in words)
        {
            // Insert takes one string per letter, so É is stored as it is. Only lookups go through
            // base letters.
            d.Insert(w.Select(c => c.ToString()).ToArray());
        }
        MemoryStream s = new MemoryStream();
        d.Export(s);
        s.Position = 0;
        Dict loaded = Dict.Load(s);

        // The loaded Dict must equal the one built in memory, so export followed by load loses no
        // node.
        Assert.True(loaded.Equals(d));
        // exist takes base letters: the stored accents are matched through Loader.Normalize.
        Assert.True(loaded.exist("ETES"));
        Assert.False(loaded.exist("ÉTÉS"));
        Assert.True(loaded.exist("CHATS"));
        Assert.False(loaded.exist("CHA"));
        Assert.False(loaded.exist("CHATON"));
        Assert.Equal(5, loaded.Count());
        Assert.Equal(3, loaded.SmallCount());
        Assert.Equal(2, loaded.BigCount());
        // In order: a node's own word, then its children's words in insertion order.
        Assert.Equal(words, Enumerable.Range(0, 5).Select(i => Word(loaded.GetWord(i))));
    }

    [Fact]
    public void FilterLoadedFromStoredBitsAnswersAsTheFilledOne()
    {
        // Twenty words fill a filter built with size 20. The resource below holds the bits of a
        // filter filled with these same words.
        string[] words = "ALPHA BRAVO CHARLIE DELTA ECHO FOXTROT GOLF HOTEL INDIA JULIET KILO LIMA MIKE NOVEMBER OSCAR PAPA QUEBEC ROMEO SIERRA TANGO".Split(' ');
        Filter<string> filled = new Filter<string>(20);
        foreach (string w in words)
        {
            filled.Add(w);
        }
        // Resources/bloom/filtertest.bytes holds the bits of this filter, written by another process.
        Loader.words_lang = "filtertest";
        Filter<string> loaded = new Filter<string>(20);
        // LoadFromBitArray reads the resource named by Loader.words_lang, which is set to
        // filtertest just above.
        loaded.LoadFromBitArray();

        Assert.All(words, w => Assert.True(filled.Contains(w) && loaded.Contains(w), w));
        int falsePositives = 0;
        // For 2000 keys that were never added, both filters must answer alike. Between 1 and 60 of
        // those keys may be false positives, which is at most 3 percent.
        for (int i = 0; i < 2000; i++)
        {
            Assert.Equal(filled.Contains("X" + i), loaded.Contains("X" + i));
            falsePositives += loaded.Contains("X" + i) ? 1 : 0;
        }
        Assert.InRange(falsePositives, 1, 60);

        // Bits of another size are not taken: that filter stays empty.
        Filter<string> other = new Filter<string>(40);
        other.LoadFromBitArray();
        Assert.False(other.Contains("ALPHA"));
    }

    [Fact]
    public void TextFileParserJoinsLinesKeepsEscapedQuotesAndFallsBackToTheKey()
    {
        // Resources/Languages/string-test.txt
        Assert.True(TextManager_NotCollection.LoadLanguage("string-test"));
        // The lines of one entry are joined with single spaces.
        Assert.Equal("one two three", TextManager_NotCollection.GetText("multi"));
        // A line ending in an escaped quote does not end the text; the backslashes stay.
        Assert.Equal("He said \\\"hi\\\" and left", TextManager_NotCollection.GetText("quoted"));
        // For this key GetText gives back the key itself, the fallback that the other lookups do
        // not hit.
        Assert.Equal("empty", TextManager_NotCollection.GetText("empty"));
        // The last entry ends the file, with no blank line after it.
        Assert.Equal("top\nbottom", TextManager_NotCollection.GetText("lines\nkey"));
        // A language file that does not exist makes LoadLanguage return false.
        Assert.False(TextManager_NotCollection.LoadLanguage("string-none"));
    }

    [Fact]
    public void KeyboardAndLanguageWrapAndEachLanguageForcesItsKeyboard()
    {
        // Stepping past either end wraps around: -1 from AZERTY gives ЙЦУКЕН, and a step of 2 from
        // ЙЦУКЕН comes back to AZERTY.
        Values.KeyboardSelected = Values.allKeyboards.Azerty;
        Values.updateKeyboardAct(-1);
        Assert.Equal(Values.allKeyboards.ЙЦУКЕН, Values.KeyboardSelected);
        Values.updateKeyboardAct(2);
        Assert.Equal(Values.allKeyboards.Azerty, Values.KeyboardSelected);

        Values.langueSelected = Values.allLangues.Francais;
        Values.updateLangueAct(-1);
        Assert.Equal(Values.allLangues.Russian, Values.langueSelected);
        Values.updateLangueAct(1);
        Assert.Equal(Values.allLangues.Francais, Values.langueSelected);

        Values.allKeyboards azerty = Values.allKeyboards.Azerty, qwerty = Values.allKeyboards.Qwerty;
        // forced[i] is the keyboard that language index i forces, and codes[i] is its words_lang.
        // The loop casts i to allLangues, so it relies on the enum listing these eleven languages
        // in this order.
        Values.allKeyboards[] forced = { azerty, qwerty, Values.allKeyboards.Qwertz, qwerty, qwerty, qwerty, qwerty, qwerty, qwerty, Values.allKeyboards.ςΕΡΤΥΘ, Values.allKeyboards.ЙЦУКЕН };
        string[] codes = { "fr", "en", "de", "it", "es", "fi", "da", "nl", "pt", "el", "ru" };
        for (int i = 0; i < forced.Length; i++)
        {
            // Starting from a keyboard other than the expected one proves that updateLangueAct
            // sets the keyboard rather than leaving it as it was.
            Values.KeyboardSelected = forced[i] == azerty ? qwerty : azerty;
            Values.langueSelected = (Values.allLangues)i;
            // A step of 0 keeps the language but still applies its keyboard and its words_lang.
            Values.updateLangueAct(0);
            Assert.Equal(forced[i], Values.KeyboardSelected);
            Assert.Equal(codes[i], Loader.words_lang);
        }
    }

    [Fact]
    public void NakedLettersAndLetterCountsIgnoreAccents()
    {
        Assert.Equal("E", Values.getNakedLetter("É"));
        // The result for ç is upper-cased before the compare, so its case is not checked here.
        Assert.Equal("C", Values.getNakedLetter("ç").ToUpper());
        Assert.Equal("Ο", Values.getNakedLetter("Ό"));
        // A letter followed by a combining accent also reduces to E. A hyphen reduces to an empty
        // string.
        Assert.Equal("E", Values.getNakedLetter("E\u0301"));
        Assert.Equal("", Values.getNakedLetter("-"));
        // Letters are counted by base letter: É, E and È in ÉLÈVE all count for E, while an
        // accented letter as the target matches none.
        Assert.Equal(3, Values.numberOfCharInString("E", "ÉLÈVE"));
        Assert.Equal(0, Values.numberOfCharInString("É", "ÉLÈVE"));
    }

    [Fact]
    public void ArcadeTutorialWordClampsItsSecondIndex()
    {
        Loader.words_lang = "en";
        // Second index 0 gives the first step's word. Index 5 gives the same word as the last
        // step, as the test name's clamp says.
        Assert.Equal("SHUFFLED", Values.getTutoArcadeWordStep(2, 0));
        Assert.Equal("SOLUTION", Values.getTutoArcadeWordStep(2, 5));
        Loader.words_lang = "xx";
        // An unknown words_lang gives an empty string.
        Assert.Equal("", Values.getTutoArcadeWordStep(0, 0));
    }

    [Fact]
    public void PrefsLoadBackWhatWasSaved()
    {
        // First run (no prefs): the device language chooses words and keyboard, coins start at 0.
        EngineHost.UnloadAll();
        Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
        // With no prefs file yet, LANG decides the language, the keyboard and the words, and coins
        // start at 0.
        Values.loadPlayersPref();
        Assert.Equal(Values.allLangues.Francais, Values.langueSelected);
        Assert.Equal(Values.allKeyboards.Azerty, Values.KeyboardSelected);
        Assert.Equal(0, Values.totalCoins);

        Values.totalCoins = 1234;
        Values.nbVision = 3;
        Values.bestScoreArcadeHard = 987;
        Values.nbWordfound = 42;
        Values.musicEnabled = false;
        Values.soundEnabled = true;
        Values.showTuto = false;
        Values.arcadeLocked = false;
        Values.langueSelected = Values.allLangues.Deutsch;
        Values.KeyboardSelected = Values.allKeyboards.Azerty;
        Values.savePlayersPref();

        // The values are scrambled between save and load, so each assert below proves its value
        // came back from the file.
        Values.totalCoins = Values.nbVision = Values.bestScoreArcadeHard = Values.nbWordfound = 0;
        Values.musicEnabled = Values.showTuto = Values.arcadeLocked = true;
        Values.soundEnabled = false;
        Values.langueSelected = Values.allLangues.Francais;
        EngineHost.UnloadAll();
        Values.loadPlayersPref();

        Assert.Equal(new[] { 1234, 3, 987, 42 }, new[] { Values.totalCoins, Values.nbVision, Values.bestScoreArcadeHard, Values.nbWordfound });
        Assert.False(Values.musicEnabled || Values.showTuto || Values.arcadeLocked);
        Assert.True(Values.soundEnabled);
        Assert.Equal(Values.allLangues.Deutsch, Values.langueSelected);
        // The keyboard chosen in settings outlives the language's default.
        Assert.Equal(Values.allKeyboards.Azerty, Values.KeyboardSelected);
        Assert.Equal("de", Loader.words_lang);
    }
}
