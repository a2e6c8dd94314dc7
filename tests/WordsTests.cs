/*
 * Tests of each language's word data, the draw by difficulty, Dict's own random pick, the bloom
 * filters, the binary dictionary builder and the UI text files. ChooseLanguage sets the language
 * through Values, while UseWords swaps Loader.words for a small Dict so that draws come from known
 * words. Loader's fields are static, so each test sets the state it reads before it reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The word data of every language, the word picker, the dictionary builder and the UI texts.</summary>
public class WordsTests : GameTest
{
    /// <summary>
    /// The order follows the Values.allLangues indices: ChooseLanguage(i) must load langs[i], which
    /// the first test asserts.
    /// </summary>
    static readonly string[] langs = { "fr", "en", "de", "it", "es", "fi", "da", "nl", "pt", "el", "ru" };

    /// <summary>Chooses a word language as the settings' arrows do.</summary>
    static void ChooseLanguage(int index)
    {
        // The cast picks the language by its enum index; the call that follows with step 0 is what
        // sets Loader.words_lang.
        Values.langueSelected = (Values.allLangues)index;
        Values.updateLangueAct(0);
    }

    /// <summary>Makes these words the loaded dictionary, under a language name no file has.</summary>
    static void UseWords(IEnumerable<string> list)
    {
        Dict d = new Dict();
        foreach (string w in list)
        {
            // Each word goes in as one-character strings, e.g. "HELP" becomes {"H","E","L","P"}.
            d.Insert(w.Select(c => c.ToString()).ToArray());
        }
        d.SetDepth(0);
        Loader.words = d;
        Loader.words_lang = Loader.filename = "test";
    }

    static HashSet<string> Draw(Values.enumDifficulty diff, int n)
    {
        // The set drops repeats, so its count is the number of distinct words drawn.
        return new HashSet<string>(Loader.getNwords(n, diff));
    }

    [Fact]
    public void EachLanguageGivesWordsOfTheDifficultysLengths()
    {
        // Lengths in the dictionary's letters (Greek keeps its accents as separate marks).
        int[,] bands = { { 4, 4 }, { 4, 6 }, { 7, 8 }, { 7, 10 } };
        for (int i = 0; i < langs.Length; i++)
        {
            ChooseLanguage(i);
            Assert.Equal(langs[i], Loader.words_lang);
            for (int diff = 0; diff < 4; diff++)
            {
                foreach (string w in Loader.getNwords(3, (Values.enumDifficulty)diff))
                {
                    Assert.InRange(w.Length, bands[diff, 0], bands[diff, 1]);
                }
            }
        }
    }

    [Fact]
    public void ManyDrawsBringEveryWordOfItsBand()
    {
        // Each list fits exactly one band, e.g. 5-letter SHELF is only Easy, and 100 or 150 draws
        // make a missed word unlikely.
        string[] kid = { "BELT", "HELP", "PATH" };
        string[] small = { "PLANET", "SHELF" };
        string[] normal = { "BALANCE", "ELEPHANT" };
        string[] big = { "DANGEROUS", "DICTIONARY" };
        UseWords(kid.Concat(small).Concat(normal).Concat(big));

        Assert.Equal(kid, Draw(Values.enumDifficulty.Kid, 100).OrderBy(w => w));
        Assert.Equal(kid.Concat(small).OrderBy(w => w), Draw(Values.enumDifficulty.Easy, 150).OrderBy(w => w));
        Assert.Equal(normal, Draw(Values.enumDifficulty.Normal, 100).OrderBy(w => w));
        Assert.Equal(normal.Concat(big).OrderBy(w => w), Draw(Values.enumDifficulty.Hard, 150).OrderBy(w => w));

        // Dict's picker over all words (letters come back last first).
        HashSet<string> any = new HashSet<string>();
        for (int i = 0; i < 300; i++)
        {
            // RandomWord gives the letters last first, so they are reversed; 300 picks should
            // reach all 9 words.
            List<string> letters = Loader.words.RandomWord();
            letters.Reverse();
            any.Add(string.Concat(letters));
        }
        Assert.Equal(9, any.Count);
    }

    [Fact]
    public void DrawsDoNotRepeatWhileUnusedWordsRemain()
    {
        // 60 made-up words of 4 letters: 30 draws with no repeat by chance are 1 in 5000.
        UseWords(Enumerable.Range(0, 60).Select(i => "Q" + (char)('A' + i / 26) + (char)('A' + i % 26) + "Q"));
        Assert.Equal(30, Draw(Values.enumDifficulty.Kid, 30).Count);
    }

    [Fact]
    public void EveryDictionaryWordIsInItsLanguagesBloomFilter()
    {
        for (int i = 0; i < langs.Length; i++)
        {
            ChooseLanguage(i);
            // The filter is reloaded for each language, so each bloom file is checked against its
            // own word list.
            Loader.bloomFilter = Loader.bloomFromFile();
            List<string> all = Loader.getAllWords();
            Assert.True(all.Count >= 20, langs[i]);
            Assert.All(all, w => Assert.True(Loader.isInBloom(w), langs[i] + " " + w));
            Assert.False(Loader.isInBloom("QZXWQZXW"));
        }
    }

    [Fact]
    public void CreateBinaryWritesTheWordListAsADictionary()
    {
        // Resources/allcaps/testwords.txt: chat maison éléphant dictionary été ab constitution.
        string dir = Path.Combine(Path.GetTempPath(), "words-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(dir, "Assets", "Resources"));
        string before = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(dir);
        try
        {
            // CreateBinary is a coroutine, so it is started on a Loader component and
            // EngineHost.Run advances the engine for it to finish.
            new GameObject("builder").AddComponent<Loader>().StartCoroutine(Loader.CreateBinary("testwords"));
            EngineHost.Run(0.1f);
        }
        finally
        {
            Directory.SetCurrentDirectory(before);
        }
        Dict d;
        using (FileStream f = File.OpenRead(Path.Combine(dir, "Assets", "Resources", "testwords.bytes")))
        {
            d = Dict.Load(f);
        }
        Directory.Delete(dir, true);

        List<string> words = new List<string>();
        for (int i = 0; i < d.Count(); i++)
        {
            // GetWord also returns the letters last first.
            List<string> letters = d.GetWord(i);
            letters.Reverse();
            words.Add(string.Concat(letters));
        }
        // Only words of 4 to 10 letters stay: "ab" (2), "été" (3) and "constitution" (12) are
        // dropped; words come out in capitals, and ordinal order puts É after Z.
        Assert.Equal(new[] { "CHAT", "DICTIONARY", "MAISON", "ÉLÉPHANT" }, words.OrderBy(w => w, StringComparer.Ordinal));
        // The word is stored as ÉLÉPHANT, so this lookup passing means exist matches it without
        // accents.
        Assert.True(d.exist("ELEPHANT"));
    }

    [Fact]
    public void TextsComeInTheDeviceLanguage()
    {
        // UnloadAll clears what is loaded, so GetText reads the texts again for the new LANG.
        EngineHost.UnloadAll();
        Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
        Assert.Equal("Pas assez de pièces !", TextManager_NotCollection.GetText("res_notenough"));

        EngineHost.UnloadAll();
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        Assert.Equal("Not enough coins!", TextManager_NotCollection.GetText("res_notenough"));
        // An unknown key comes back unchanged.
        Assert.Equal("no_such_key", TextManager_NotCollection.GetText("no_such_key"));
    }

    [Fact]
    public void EveryLanguageOfTheTextManagerHasEveryText()
    {
        string[] codes = { "af", "ar", "eu", "by", "bg", "ca", "zh", "cz", "da", "nl", "en", "et", "fo", "fi", "fr",
            "de", "el", "iw", "hu", "is", "id", "it", "ja", "ko", "lv", "lt", "no", "pl", "pt", "ro", "ru", "hr", "sk",
            "sl", "es", "sv", "th", "tr", "uk", "vi", "zhcn", "zhtw" };
        // Substring(7, Length-8) drops the 7-character prefix msgid " and the closing quote, e.g.
        // msgid "res_notenough" gives res_notenough.
        string[] ids = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Languages", "string-en.txt"))
            .Where(l => l.StartsWith("msgid \"")).Select(l => l.Substring(7, l.Length - 8)).ToArray();
        foreach (string code in codes)
        {
            Assert.True(TextManager_NotCollection.LoadLanguage("string-" + code), code);
            // GetText returns the id itself when a text is missing, so a result equal to the id
            // means the language lacks that text.
            Assert.All(ids, id => Assert.NotEqual(id, TextManager_NotCollection.GetText(id)));
        }
    }
}
