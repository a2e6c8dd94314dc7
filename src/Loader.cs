/*
 * Loads a letter-tree dictionary for the current language from a Resources binary and caches it in
 * static fields. It serves random words filtered by difficulty and keeps the last 100 picks to
 * avoid repeats. CreateBinary builds such a binary from a plain word list. getAllWords reduces
 * each letter to its base letter, and fillBloomFilter feeds those words to a Bloom filter.
 * RandomWord, getAllWords and allWords call Init themselves, but prettyWord does not, so Init must
 * run before it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

public class Loader : MonoBehaviour
{

    /// <summary>
    /// The cached dictionary; it is reloaded only when words_lang differs from filename.
    /// </summary>
    public static Dict words;

    public static int difficulty;

    public static Filter<string> bloomFilter;

    private static List<string> allW;

    private static string prefix = "allcaps/";

    public static string filename = "fr";

    public static string words_lang = null;

    public static bool make_all_has_run = true;

    public static int EASY = 0;

    public static int HARD = 1;

    public class Level
    {
        string[] word, letters;
    }

    /// <summary>
    /// If a dictionary is loaded and words_lang equals filename, nothing happens. Otherwise, with
    /// words_lang "en" and filename "fr", filename becomes "en" and "allcaps/en" is read.
    /// </summary>
    public static void Init()
    {
        if (make_all_has_run == false)
        {
            make_all_has_run = true;
            MakeAll();
        }

        if (words != null && words_lang == filename)
            return;

        filename = words_lang;
        words = ReadFile(filename);
    }

    private static void MakeAll()
    {
        CreateBinary("supersv");
    }

    /// <summary>
    /// Reads the TextAsset bytes under prefix from Resources and parses them with Dict.Load through
    /// an in-memory stream.
    /// </summary>
    public static Dict ReadFile(string name)
    {
        TextAsset data = Resources.Load(prefix + name) as TextAsset;
        Stream f = new MemoryStream(data.bytes);

        Dict d = Dict.Load(f);

        f.Close();
        return d;
    }

    /// <summary>
    /// Runs as a coroutine over a line-per-word text asset. It upper-cases and normalizes each
    /// word, using FormD for "el" and FormC otherwise. It splits the word into one-char strings,
    /// keeps only words of 4 to 10 chars, inserts them into the dictionary and saves the result
    /// under Assets/Resources.
    /// </summary>
    public static IEnumerator CreateBinary(string name)
    {
        TextAsset data = (TextAsset)Resources.Load(prefix + name, typeof(TextAsset));
        StringReader reader = new StringReader(data.text);

        Dict d = new Dict();
        for (int k = 1; ; k++)
        {
            if (k % 100 == 0)
            {
                yield return new WaitForSeconds(0.005f);
            }
            string word = reader.ReadLine();

            if (word == null)
            {
                break;
            }

            NormalizationForm norm = name == "el" ? NormalizationForm.FormD : NormalizationForm.FormC;

            word = word.ToUpper().Normalize(norm);

            string[] arr = new string[word.Length];
            for (int i = 0; i < word.Length; ++i)
            {
                arr[i] = word[i] + string.Empty;
            }

            // Length is counted in UTF-16 chars after normalization, so under FormD an accented
            // letter that decomposes counts as two.
            if (arr.Length < 4 || arr.Length > 10)
            {
                continue;
            }

            d.Insert(arr);
        }

        Save("Assets/Resources/" + name + ".bytes", d);
    }

    static int index_latest_words = 0;

    /// <summary>
    /// Ring buffer of the last 100 picks; a pick with the same letters as one of them counts as a
    /// repeat.
    /// </summary>
    static string[][] latest_words = new string[100][];

    /// <summary>
    /// Null is rejected, and so is any word with the same letters as one in the buffer. An accepted
    /// word is stored at the next slot, wrapping modulo 100, so the 101st pick overwrites the
    /// oldest.
    /// </summary>
    private static bool CanUse(string[] w)
    {
     
        if (w == null)
        {
            return false;
        }

        if (latest_words.Any(l => l != null && l.SequenceEqual(w)))
        {
           
            return false;
        }
        latest_words[index_latest_words] = w;
        index_latest_words = (index_latest_words + 1) % latest_words.Length;

        return true;
    }
    /// <summary>
    /// A continue in this do-while goes straight to the CanUse test. There a null or
    /// already-rejected candidate fails again, so the loop draws again. Only candidates that pass
    /// the length test count as attempts. After more than 20 of them, the last one is returned even
    /// if it repeats a recent pick.
    /// </summary>
    public static string[] RandomWord(Values.enumDifficulty diff)
    {
        Init();

        List<string> rv = null;

        string[] chosen = null;
        int attempts = 0;
        do
        {
            if (chosen != null && attempts > 20)
            {
                break; // Give up!
            }

            if (diff == Values.enumDifficulty.Kid)
            {
                // Kid accepts exactly 4 letters; Easy 4 to Dict.small; Normal above
                // Dict.small up to 8; Hard anything above Dict.small.
                rv = words.RandomSmallWord();
                if (rv.Count != 4)
                    continue;
            }
            else if (diff == Values.enumDifficulty.Easy)
            {
                rv = words.RandomSmallWord();
                if (rv.Count < 4 || rv.Count > Dict.small)
                    continue;
            }
            else if (diff == Values.enumDifficulty.Normal)
            {
                rv = words.RandomBigWord();
                if (rv.Count <= Dict.small || rv.Count > 8)
                    continue;
            }
            else if (diff == Values.enumDifficulty.Hard)
            {
                rv = words.RandomBigWord();
                if (rv.Count <= Dict.small)
                    continue;
            }

            // The letters are reversed before use, as getAllWords, allWords and prettyWord also do
            // with what Dict returns.
            rv.Reverse();
            chosen = rv.ToArray();
            attempts++;
        } while (!CanUse(chosen));
        return chosen;
    }
    /// <summary>
    /// Joins each picked word's letters into one string and turns one Greek capital-iota-with-marks
    /// sequence into its lowercase form.
    /// </summary>
    public static string[] getNwords(int nbW, Values.enumDifficulty diff)
    {
        string[] words = new string[nbW];

        for (int i = 0; i < nbW; i++)
        {
            string[] tabWord = RandomWord(diff);
            string currentWord = string.Empty;
            for (int j = 0; j < tabWord.Length; j++)
            {
                currentWord += tabWord[j];
            }
            words[i] = currentWord.Replace("Ί̈", "ί̈");
        }
        return words;
    }
    /// <summary>
    /// Walks every dictionary word and collects letters that are not on the keyboard and whose
    /// UTF-8 length is not 4 bytes. For each, it notes the byte length and the leading letter.
    /// </summary>
    public static void allWords()
    {
        Init();
        string unknownLetters = string.Empty;
        string byteLengths = string.Empty;
        string keyboardLetters = string.Empty;

        string[] kb = Values.getKeyboard();
        for (int i = 0; i < kb.Length; ++i)
        {
            keyboardLetters += kb[i];
        }

        UTF8Encoding encoding = new UTF8Encoding();

        for (var i = 0; i < words.Count(); ++i)
        {
            List<string> lz = words.GetWord(i, false);
            lz.Reverse();
            string[] wz = lz.ToArray();

            string joinedWord = string.Empty;
            for (int j = 0; j < wz.Length; j++)
            {
                joinedWord += wz[j];
                wz[j] = wz[j].Normalize(NormalizationForm.FormD);
                if (!keyboardLetters.Contains(wz[j]))
                {
                    if (!unknownLetters.Contains(wz[j]))
                    {
                        if (encoding.GetBytes(wz[j]).Length != 4)
                        {
                            unknownLetters += wz[j] + "=";
                            byteLengths += encoding.GetBytes(wz[j]).Length + " ";

                            // After FormD, this pattern matches just the first char when it is a
                            // letter, which is the base letter without its combining marks.
                            string patternToMatch = @"^(\p{L})";
                            MatchCollection mc = Regex.Matches(wz[j], patternToMatch);

                            unknownLetters += "{";
                            foreach (Match m in mc)
                            {
                                unknownLetters += m.Value + " ";
                            }
                            unknownLetters += "} ";
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the base letter of a decomposed string, or the whole decomposed string when its
    /// first char is not a letter.
    /// </summary>
    public static string Normalize(string w)
    {
        w = w.Normalize(NormalizationForm.FormD);

        string patternToMatch = @"^(\p{L})";
        MatchCollection mc = Regex.Matches(w, patternToMatch);
        foreach (Match m in mc)
        {
            return m.Value;
        }
        return w;
    }
    /// <summary>
    /// Rebuilds every dictionary word from base letters only. A letter whose first char after FormD
    /// is not a letter contributes nothing.
    /// </summary>
    public static List<string> getAllWords()
    {
        Debug.Log("getAllWords");
        Init();
        List<string> listFinalDico = new List<string>();

        string patternToMatch = @"^(\p{L})";
        for (var i = 0; i < words.Count(); ++i)
        {
            List<string> lz = words.GetWord(i, false);
            lz.Reverse();
            string[] wz = lz.ToArray();
            string currentWord = string.Empty;
            for (int j = 0; j < wz.Length; j++)
            {
                wz[j] = wz[j].Normalize(NormalizationForm.FormD);
                MatchCollection mc = Regex.Matches(wz[j], patternToMatch);
                foreach (Match m in mc)
                {
                    currentWord += m.Value;
                }
            }
            listFinalDico.Add(currentWord);
        }

        return listFinalDico;
    }

    public static void TestExport(Dict obj)
    {
        Stream f = new MemoryStream();
        obj.Export(f);
        // Rewinding is needed so that Load reads the export from its first byte.
        f.Position = 0;

        Dict d = Dict.Load(f);

        f.Close();
    }

    public static void Save(string path, Dict obj)
    {
        // Create truncates an existing file, so a shorter export leaves no old bytes behind.
        Stream f = new FileStream(path, FileMode.Create);
        obj.Export(f);
        f.Close();
    }
    /// <summary>
    /// The same capacity is used for a filter loaded from bits and for one filled from the
    /// dictionary.
    /// </summary>
    static int capacity = 304000;
    public static Filter<string> bloomFromFile()
    {
        Filter<string> filter = new Filter<string>(capacity);
        filter.LoadFromBitArray();
        return filter;
    }
    public static void loadFromFile()
    {
        bloomFilter = new Filter<string>(capacity);
        bloomFilter.LoadFromBitArray();
    }
    /// <summary>
    /// Builds a new filter from the base-letter words, so a word passed to isInBloom must be in
    /// that same stripped form to match.
    /// </summary>
    public static void fillBloomFilter()
    {
        bloomFilter = new Filter<string>(capacity);
        allW = getAllWords();
        foreach (var item in allW)
        {
            bloomFilter.Add(item);
        }
        testAllWords();
    }

    public static bool isInBloom(string word)
    {
        return bloomFilter.Contains(word);
    }


    /// <summary>
    /// Checks dictionary words against the filter and stops after the eleventh miss.
    /// </summary>
    public static void testAllWords()
    {
        int count = 0;
        var dictionaryWords = getAllWords();
        foreach (var item in dictionaryWords)
        {
            if (!bloomFilter.Contains(item))
            {
                count++;
                if (count > 10)
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Joins the letters returned by GetWord with its flag set to true, after reversing them.
    /// </summary>
    static string prettyWord(int i)
    {
        List<string> lz = words.GetWord(i, true);
        lz.Reverse();
        string[] wz = lz.ToArray();
        return string.Join("", wz);
    }
}
