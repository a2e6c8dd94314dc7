/*
 * Holds the game's global state as static fields: selected mode, difficulty, language and
 * keyboard, coins, bonus stock, best scores and usage counters. savePlayersPref and
 * loadPlayersPref persist that state through Unity PlayerPrefs using matching keys. The selected
 * language sets Loader.words_lang, and every tutorial-word lookup and the Wiktionary link branch
 * on it. Choosing a language also resets the keyboard to that language's default layout. Gameplay
 * events go through the update* methods, each of which bumps a counter, queues achievement ids on
 * IncrementalPusher and saves everything. Helpers also strip accents from letters for counting,
 * restart UI tween components and classify the screen by pixel size and dpi.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Text.RegularExpressions;

public static class Values
{
    //Game var
    public enum allLangues { Francais, English, Deutsch, Italiano, Spanish, Suomi, Dansk, Nederlands, Portuguese, Greec, Russian };
    /// <summary>
    /// Order matters here. updateKeyboardAct does arithmetic on the underlying int values,
    /// getKeyboard switches on them, and the stored "clavierSelect" int is cast straight back to
    /// this enum. Inserting or reordering members therefore changes which layout a saved setting
    /// picks.
    /// </summary>
    public enum allKeyboards { Azerty, Qwerty, Qwertz, ςΕΡΤΥΘ, ЙЦУКЕН };
    /// <summary>
    /// Must equal the highest allKeyboards value (ЙЦУКЕН = 4). updateKeyboardAct wraps to it when
    /// stepping below 0, and wraps to Azerty when stepping above it.
    /// </summary>
    private static int lastKeyboardIndex = 4;
    /// <summary>
    /// Must equal the highest allLangues value (Russian = 10), because updateLangueAct wraps around
    /// on it the same way. Adding a language means raising this number too.
    /// </summary>
    private static int lastLangueIndex = 10;
    public enum enumGameMode { Classic, Arcade };
    /// <summary>
    /// Together with DifficultySelected, this picks which of the eight best-score fields
    /// getRecordAct returns.
    /// </summary>
    public static enumGameMode GameModeSelected = enumGameMode.Arcade;
    public enum enumDifficulty { Kid, Easy, Normal, Hard }
    public static enumDifficulty DifficultySelected = enumDifficulty.Kid;
    public static allKeyboards KeyboardSelected = allKeyboards.Azerty;
    public static allLangues langueSelected = allLangues.Francais;
    public static bool musicEnabled = true;
    public static bool soundEnabled = true;
    //Bonus
    public enum allBonusType { LettreMagique, Apparition, Finnish, Vanish, Vision };
    /// <summary>
    /// Holds five entries, as many as allBonusType has values.
    /// </summary>
    public static int[] BonusPrices = { 200, 150, 300, 100, 150 };
    //EndBonus
    //Scores
    public static int scoreKid = 10;
    public static int scoreEasy = 10;
    public static int scoreNormal = 10;
    public static int scoreHard = 10;
    public static int[] scoreProp = { 10, 8, 6, 4, 2, 1, 1 };
    public static int[] coinsProp = { 5, 4, 3, 2, 1, 1, 1 };
    public static int scoreBonus = -15;
    public static int scoreMalus = 20; //In %
    public static int scoreCombo = 10;
    public static int coinPerWord = 10; //Score => Value
    //End Scores
    public static int totalCoins = 1000;
    //Bonus var
    public static int nbLettreMagique = 0;
    public static int nbApparition = 0;
    public static int nbFinnish = 0;
    public static int nbVanish = 0;
    public static int nbVision = 0;
    //end Bonus var
    //Best scores var
    public static int bestScoreClassicKid = 0;
    public static int bestScoreClassicEasy = 0;
    public static int bestScoreClassicNormal = 0;
    public static int bestScoreClassicHard = 0;
    //Best scores var
    public static int bestScoreArcadeKid = 0;
    public static int bestScoreArcadeEasy = 0;
    public static int bestScoreArcadeNormal = 0;
    public static int bestScoreArcadeHard = 0;
    //End best scores var
    public static int nbWordfound = 0;
    public static int nbBubblePopped = 0;
    public static int nbBubbleSaved = 0;
    public static int nbBonusBought = 0;
    public static int nbLetterMagiqueUsed = 0;
    public static int nbApparitionUsed = 0;
    public static int nbFinnishUsed = 0;
    public static int nbVanishUsed = 0;
    public static int nbVisionUsed = 0;
    //Tuto
    public static bool showTuto = true;
    public static bool showTutoArcade = true;
    //Last bubble
    public static bool arcadeLocked = true;

    /// <summary>
    /// Set to true by updateLangueAct, which loadPlayersPref also calls on every load with stored
    /// settings. Nothing in this class sets it back to false.
    /// </summary>
    public static bool languechanged = false;
    //Tutoriel words:     
    public static string[] tutofr = { "AILS", "PIED", "AIDE" };
    /// <summary>
    /// Each per-language array holds three words, which getTutoWordStep reads by index 0 to 2 after
    /// choosing the array by Loader.words_lang. A new language needs an entry here and a branch in
    /// that method.
    /// </summary>
    public static string[] tutoen = { "BELT", "PATH", "HELP" };
    public static string[] tutode = { "FINAL", "MOPED", "FINDE" };
    public static string[] tutoit = { "ALATO", "GUIDI", "AIUTO" };
    public static string[] tutoes = { "AYUNO", "MITAD", "AYUDA" };
    public static string[] tutofi = { "SATO", "UHAN", "SANA" };
    public static string[] tutoda = { "REJSER", "TILGAV", "REGLER" };
    public static string[] tutonl = { "ZONGEN", "AFKEUR", "ZOEKEN" };
    public static string[] tutopt = { "AJUDOU", "ALEGRA", "AJUDAR" };
    public static string[] tutoel = { "ΛΌΓΓΟ", "ΠΆΛΑΙ", "ΛΌΓΙΑ" };
    public static string[] tutoru = { "ПОМУЧЬ", "ХЛЫЩОМ", "ПОМОЩЬ" };
    //ARCADE
    public static string[,] tutoArcadefr = { { "BOMBE", "BONUS" }, { "VISITE", "VISION" }, { "RAMOLLIS", "RESOUDRE" } };
    /// <summary>
    /// Each per-language table is 3 rows by 2 columns and is read by getTutoArcadeWordStep as
    /// [stepGlobal, stepInterne]. stepGlobal must be 0 to 2, and the column is capped at 1.
    /// </summary>
    public static string[,] tutoArcadeen = { { "BORED", "BONUS" }, { "VISITS", "VISION" }, { "SHUFFLED", "SOLUTION" } };
    public static string[,] tutoArcadede = { { "BOHRE", "BONUS" }, { "VISITE", "VISION" }, { "LACHEN", "LOSUNG" } };
    public static string[,] tutoArcadeit = { { "BOTTI", "BONUS" }, { "VISIERE", "VISIONE" }, { "SAGITTARI", "SOLUZIONE" } };
    public static string[,] tutoArcadees = { { "BORDA", "BONUS" }, { "VISITA", "VISION" }, { "SANCOCHO", "SOLUCION" } };
    public static string[,] tutoArcadefi = { { "BOOLI", "BONUS" }, { "VISIOI", "VISION" }, { "ROHJETTU", "RATKAISU" } };
    public static string[,] tutoArcadeda = { { "BOOKE", "BONUS" }, { "VISITS", "VISION" }, { "VALUTAEN", "VALIDERE" } };
    public static string[,] tutoArcadenl = { { "BORGT", "BONUS" }, { "VISJE", "VISIE" }, { "OBLIGATIE", "OPLOSSING" } };
    public static string[,] tutoArcadept = { { "BORDA", "BONUS" }, { "VISAR", "VISAO" }, { "REVIGORA", "RESOLVER" } };
    public static string[,] tutoArcadeel = { { "ΔΌΣΗ", "ΔΏΡΟ" }, { "ΡΟΛΏΝ", "ΡΟΛΌΙ" }, { "ΔΑΓΚΆΝΑ", "ΔΙΆΛΥΜΑ" } };
    public static string[,] tutoArcaderu = { { "БОРАХ", "БОНУС" }, { "ЗРЕНИЯ", "ЗРЕНИЕ" }, { "РЕБЁНКА", "РЕШЕНИЕ" } };

    //end Tutoriel words

    public static string[] visionTutofr = { "VISEUR", "VISUEL", "VISIEZ", "VITRES", "VISION" }; //french
    /// <summary>
    /// Five words per language, returned whole by getVisionTuto. Word length differs between
    /// languages (five to seven letters), so callers must not assume a fixed length.
    /// </summary>
    public static string[] visionTutoen = { "VIABLE", "VISAGE", "VIEWED", "VISUAL", "VISION" }; //english
    public static string[] visionTutode = { "VIELEN", "VIERTE", "VILLEN", "VORLAG", "VISION" }; //german
    public static string[] visionTutoit = { "VISCIDA", "VISSUTA", "VIBRERA", "VITTIMA", "VISIONE" }; //italian
    public static string[] visionTutoes = { "VIBRAR", "VIVIDO", "VISAJE", "VACADA", "VISION" }; //spanish
    public static string[] visionTutofi = { "VISKAA", "VISKOO", "VITSIA", "VIUHKA", "VISION" }; //finnish
    public static string[] visionTutoda = { "VISIRS", "VISHED", "VISKER", "VITSEN", "VISION" }; //danish
    public static string[] visionTutonl = { "VISCH", "VIEZE", "VIOOL", "VINDT", "VISIE" }; //dutch
    public static string[] visionTutopt = { "VISOU", "VISTO", "VISGO", "VIGAS", "VISAO" }; //portuguese
    public static string[] visionTutoel = { "ΡΟΠΈς", "ΡΟΎΠΙ", "ΡΟΎΣΕ", "ΡΟΎΧΟ", "ΡΟΛΌΙ" }; //greek
    public static string[] visionTutoru = { "ЗРЕЕТЕ", "ЗРЕЛЫЙ", "ЗРЯЧИЙ", "ЗРАЧКИ", "ЗРЕНИЕ" }; //russian


    //End Game var
    public static string[] getKeyboard()
    {
        // Builds a new array on each call, in on-screen key order, so callers may change it
        // freely. Lengths differ: Azerty has 26 keys; Qwerty, Qwertz and the Greek layout have 27,
        // with "#" entries in fixed slots; the Cyrillic layout has 32. Callers must size their key
        // grid from the returned length.
        switch (KeyboardSelected)
        {
            case allKeyboards.Azerty:
                return new string[] { "A", "Z", "E", "R", "T", "Y", "U", "I", "O", "P", "Q", "S", "D", "F", "G", "H", "J", "K", "L", "M", "W", "X", "C", "V", "B", "N" };
              
            case allKeyboards.Qwerty:
                return new string[] { "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P", "A", "S", "D", "F", "G", "H", "J", "K", "L", "#", "Z", "X", "C", "V", "B", "N", "M" };
                
            case allKeyboards.Qwertz:
                return new string[] { "Q", "W", "E", "R", "T", "Z", "U", "I", "O", "P", "A", "S", "D", "F", "G", "H", "J", "K", "L", "ß", "Y", "X", "C", "V", "B", "N", "M" };
             
            case allKeyboards.ςΕΡΤΥΘ:
                return new string[] { "ς", "Ε", "Ρ", "Τ", "Υ", "Θ", "Ι", "Ο", "Π", "#", "Α", "Σ", "Δ", "Φ", "Γ", "Η", "Ξ", "Κ", "Λ", "#", "Ζ", "Χ", "Ψ", "Ω", "Β", "Ν", "Μ" };
               
            case allKeyboards.ЙЦУКЕН:
                return new string[] { "Й", "Ц", "У", "К", "Е", "Н", "Г", "Ш", "Щ", "З", "Х", "Ф", "Ы", "В", "А", "П", "Р", "О", "Л", "Д", "Ж", "Э", "Я", "Ч", "С", "М", "И", "Т", "Ь", "Б", "Ю", "Ъ" };
              
        }
        // Reached only when KeyboardSelected holds a value outside the enum, for example an
        // out-of-range int cast back from the stored "clavierSelect" preference. It returns the
        // Qwerty layout.
        return new string[] { "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P", "A", "S", "D", "F", "G", "H", "J", "K", "L", "#", "Z", "X", "C", "V", "B", "N", "M" };
    }

    /// <summary>
    /// Returns the first character of the input with its accents stripped. It returns an empty
    /// string when the input is empty or starts with something other than a letter.
    /// </summary>
    public static string getNakedLetter(string letter)
    {
        // The ^ anchor, used without Multiline, matches only at position 0. So the collection
        // holds at most one match, and the loop appends at most one base letter.
        string pattern = @"^(\p{L})";
        // Canonical decomposition (FormD) splits an accented letter into its base letter plus
        // combining marks, and the pattern does not match those marks. For example, "É" becomes
        // "E" plus an acute mark and yields "E". Any letter with a canonical decomposition loses
        // its mark, so "Й" yields "И", while "ß" and "ς" have no decomposition and come back
        // unchanged. Case is kept.
        string normalized = letter.Normalize(System.Text.NormalizationForm.FormD);
        string result = string.Empty;
        MatchCollection mc = Regex.Matches(normalized, pattern);
        foreach (Match m in mc)
        {
            result += m.Value;
        }
        return result;
    }

    public static void showDef(string word)
    {
        // The subdomain comes from Loader.words_lang, so the definition opens in the current word
        // language's Wiktionary. The word is lowercased and appended to the path as given.
        Application.OpenURL ("https://" + Loader.words_lang + ".m.wiktionary.org/wiki/" + word.ToLower ());
    }

    public static int numberOfCharInString(string _char, string _word)
    {
        // Counts positions whose de-accented character equals _char exactly, so _char must itself
        // be an unaccented letter of the same case. For example, ("E", "ÉTÉ") gives 2, while ("É",
        // "ÉTÉ") gives 0 because every É is reduced to E before comparing. Each UTF-16 unit is
        // checked on its own.
        int nb = 0;
        for (int i = 0; i < _word.Length; i++)
        {
            if (getNakedLetter(_word[i].ToString()) == _char) {nb++;}
        }
        return nb;
    }
    public static string getTutoWord()
    {
        // Always returns the third entry (index 2) of the current language's three-word tutorial
        // array.
        return getTutoWordStep(2);
    }

    public static string getTutoWordStep(int step)
    {
        // Any language code not listed falls through to English, and a step outside 0 to 2 throws
        // IndexOutOfRangeException. Adding a language needs a new array and a new branch here, in
        // getVisionTuto and in getTutoArcadeWordStep.
        if (Loader.words_lang == "fr")
        {
            return tutofr[step];
        }
        else
            if (Loader.words_lang == "en")
        {
            return tutoen[step];
        }
        else
            if (Loader.words_lang == "de")
        {
            return tutode[step];
        }
        else
            if (Loader.words_lang == "it")
        {
            return tutoit[step];
        }
        else
            if (Loader.words_lang == "es")
        {
            return tutoes[step];
        }
        else
            if (Loader.words_lang == "fi")
        {
            return tutofi[step];
        }
        else
            if (Loader.words_lang == "da")
        {
            return tutoda[step];
        }
        else
            if (Loader.words_lang == "nl")
        {
            return tutonl[step];
        }
        else
            if (Loader.words_lang == "pt")
        {
            return tutopt[step];
        }
        else
            if (Loader.words_lang == "el")
        {
            return tutoel[step];
        }
        else
            if (Loader.words_lang == "ru")
        {
            return tutoru[step];
        }
        return tutoen[step];
    }

    public static string getTutoArcadeWord(int step)
    {
        // Fixes the column at 1, so it returns the second word of row step. For example, step 2 in
        // English gives "SOLUTION".
        return getTutoArcadeWordStep(step, 1);
    }

    public static string[] getVisionTuto()
    {
        // Unlike getTutoWordStep, an unlisted language code returns null rather than an English
        // fallback, so callers must handle null. The shared static array itself is returned, so
        // any change a caller makes to it persists.
        if (Loader.words_lang == "fr")
        {
            return visionTutofr;
        }
        else
            if (Loader.words_lang == "en")
        {
            return visionTutoen;
        }
        else
            if (Loader.words_lang == "de")
        {
            return visionTutode;
        }
        else
            if (Loader.words_lang == "it")
        {
            return visionTutoit;
        }
        else
            if (Loader.words_lang == "es")
        {
            return visionTutoes;
        }
        else
            if (Loader.words_lang == "fi")
        {
            return visionTutofi;
        }
        else
            if (Loader.words_lang == "da")
        {
            return visionTutoda;
        }
        else
            if (Loader.words_lang == "nl")
        {
            return visionTutonl;
        }
        else
            if (Loader.words_lang == "pt")
        {
            return visionTutopt;
        }
        else
            if (Loader.words_lang == "el")
        {
            return visionTutoel;
        }
        else
            if (Loader.words_lang == "ru")
        {
            return visionTutoru;
        }
        return null;
    }

    public static string getTutoArcadeWordStep(int stepGlobal, int stepInterne)
    {
        // Any column of 2 or more is capped to 1, so a caller can pass a rising counter and keep
        // getting the second word. Negative columns are not capped and throw, as does a stepGlobal
        // outside 0 to 2.
        if (stepInterne >= 2) { stepInterne = 1; }
        if (Loader.words_lang == "fr")
        {
            return tutoArcadefr[stepGlobal, stepInterne];
        }
        else
            if (Loader.words_lang == "en")
        {
            return tutoArcadeen[stepGlobal, stepInterne];
        }
        else
            if (Loader.words_lang == "de")
        {
            return tutoArcadede[stepGlobal, stepInterne];
        }
        else
            if (Loader.words_lang == "it")
        {
            return tutoArcadeit[stepGlobal, stepInterne];
        }
        else
            if (Loader.words_lang == "es")
        {
            return tutoArcadees[stepGlobal, stepInterne];
        }
        else
            if (Loader.words_lang == "fi")
        {
            return tutoArcadefi[stepGlobal, stepInterne];
        }
        else
            if (Loader.words_lang == "da")
        {
            return tutoArcadeda[stepGlobal, stepInterne];
        }
        else
            if (Loader.words_lang == "nl")
        {
            return tutoArcadenl[stepGlobal, stepInterne];
        }
        else
            if (Loader.words_lang == "pt")
        {
            return tutoArcadept[stepGlobal, stepInterne];
        }
        else
            if (Loader.words_lang == "el")
        {
            return tutoArcadeel[stepGlobal, stepInterne];
        }
        else
            if (Loader.words_lang == "ru")
        {
            return tutoArcaderu[stepGlobal, stepInterne];
        }
        // An unlisted language code yields an empty string here, not the English fallback that
        // getTutoWordStep uses.
        return string.Empty;
    }


    public static void updateKeyboardAct(int mod)
    {
        // Steps the layout by mod and wraps only at the ends, not by modulo. From Azerty (0) with
        // mod -1, the sum -1 selects ЙЦУКЕН (4). From ЙЦУКЕН with +1, the sum 5 selects Azerty,
        // and from Qwertz (2) with +3 the sum 5 also selects Azerty. Nothing is written to
        // PlayerPrefs here; savePlayersPref stores the change.
        int KeyMod = (int)KeyboardSelected + mod;
        if (KeyMod < 0)
        {
            KeyboardSelected = (allKeyboards)lastKeyboardIndex;
        }
        else
            if (KeyMod > lastKeyboardIndex)
        {
            KeyboardSelected = allKeyboards.Azerty;
        }
        else
        {
            KeyboardSelected = (allKeyboards)KeyMod;
        }
    }
    public static void updateLangueAct(int mod)
    {
        // Uses the same wrap rule as updateKeyboardAct across the eleven languages: Russian (10)
        // plus 1 gives Francais, and Francais minus 1 gives Russian.
        int LangMod = (int)langueSelected + mod;
        if (LangMod < 0)
        {
            langueSelected = (allLangues)lastLangueIndex;
        }
        else
            if (LangMod > lastLangueIndex)
        {
            langueSelected = allLangues.Francais;
        }
        else
        {
            langueSelected = (allLangues)LangMod;
        }
        // Sets Loader.words_lang, which the tutorial lookups and showDef read, along with the
        // default keyboard for the language. That is Azerty for French, Qwertz for German, the
        // Greek and Cyrillic layouts for those two languages, and Qwerty for the rest.
        if (langueSelected == allLangues.Francais)
        {
            Loader.words_lang = "fr";
            KeyboardSelected = allKeyboards.Azerty;
        }
        else
            if (langueSelected == allLangues.English)
        {
            Loader.words_lang = "en";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (langueSelected == allLangues.Deutsch)
        {
            Loader.words_lang = "de";
            KeyboardSelected = allKeyboards.Qwertz;
        }
        else
            if (langueSelected == allLangues.Italiano)
        {
            Loader.words_lang = "it";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (langueSelected == allLangues.Spanish)
        {
            Loader.words_lang = "es";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (langueSelected == allLangues.Suomi)
        {
            Loader.words_lang = "fi";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (langueSelected == allLangues.Dansk)
        {
            Loader.words_lang = "da";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (langueSelected == allLangues.Nederlands)
        {
            Loader.words_lang = "nl";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (langueSelected == allLangues.Portuguese)
        {
            Loader.words_lang = "pt";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (langueSelected == allLangues.Greec)
        {
            Loader.words_lang = "el";
            KeyboardSelected = allKeyboards.ςΕΡΤΥΘ;
        }
        else
            if (langueSelected == allLangues.Russian)
        {
            Loader.words_lang = "ru";
            KeyboardSelected = allKeyboards.ЙЦУКЕН;
        }
        // Only the language is written, and without PlayerPrefs.Save, so it reaches disk at the
        // next Save call, such as in savePlayersPref. The languechanged flag is raised even when
        // mod is 0.
        PlayerPrefs.SetInt("langueselect", (int)langueSelected);
        languechanged = true;
    }

    public static void savePlayersPref()
    {
        // The keys here must match those read in loadPlayersPref one for one. Every field is
        // rewritten on each call, and every update* method calls this after changing a counter.
        PlayerPrefs.SetInt("coins", totalCoins);
        PlayerPrefs.SetInt("lettremagique", nbLettreMagique);
        PlayerPrefs.SetInt("apparition", nbApparition);
        PlayerPrefs.SetInt("finnish", nbFinnish);
        PlayerPrefs.SetInt("vanish", nbVanish);
        PlayerPrefs.SetInt("vision", nbVision);

        PlayerPrefs.SetInt("bestscoreclassickid", bestScoreClassicKid);
        PlayerPrefs.SetInt("bestscoreclassiceasy", bestScoreClassicEasy);
        PlayerPrefs.SetInt("bestscoreclassicnormal", bestScoreClassicNormal);
        PlayerPrefs.SetInt("bestscoreclassichard", bestScoreClassicHard);

        PlayerPrefs.SetInt("bestscorearcadekid", bestScoreArcadeKid);
        PlayerPrefs.SetInt("bestscorearcadeeasy", bestScoreArcadeEasy);
        PlayerPrefs.SetInt("bestscorearcadenormal", bestScoreArcadeNormal);
        PlayerPrefs.SetInt("bestscorearcadehard", bestScoreArcadeHard);

        PlayerPrefs.SetInt("clavierSelect", (int)KeyboardSelected);
        PlayerPrefs.SetInt("langueselect", (int)langueSelected);
        // Booleans are stored as 1 or 0, and loadPlayersPref treats only 1 as true.
        if (musicEnabled)
        {
            PlayerPrefs.SetInt("music", 1);
        }
        else
        {
            PlayerPrefs.SetInt("music", 0);
        }
        if (soundEnabled)
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("sound", 0);
        }
        if (showTuto)
        {
            PlayerPrefs.SetInt("tuto", 1);
        }
        else
        {
            PlayerPrefs.SetInt("tuto", 0);
        }
        if (showTutoArcade)
        {
            PlayerPrefs.SetInt("tutoArcade", 1);
        }
        else
        {
            PlayerPrefs.SetInt("tutoArcade", 0);
        }
        if (arcadeLocked)
        {
            PlayerPrefs.SetInt("arcadeLocked", 1);
        }
        else
        {
            PlayerPrefs.SetInt("arcadeLocked", 0);
        }
        PlayerPrefs.SetInt("nbWordfound", nbWordfound);
        PlayerPrefs.SetInt("nbBubblePopped", nbBubblePopped);
        PlayerPrefs.SetInt("nbBubbleSaved", nbBubbleSaved);
        PlayerPrefs.SetInt("nbBonusBought", nbBonusBought);
        PlayerPrefs.SetInt("nbLetterMagiqueUsed", nbLetterMagiqueUsed);
        PlayerPrefs.SetInt("nbApparitionUsed", nbApparitionUsed);
        PlayerPrefs.SetInt("nbFinnishUsed", nbFinnishUsed);
        PlayerPrefs.SetInt("nbVanishUsed", nbVanishUsed);
        PlayerPrefs.SetInt("nbVisionUsed", nbVisionUsed);
        // Flushes all the writes above, plus any earlier writes made without Save, such as those
        // from updateLangueAct or unlockArcade.
        PlayerPrefs.Save();
    }

    public static void loadPlayersPref()
    {
        // A missing key yields 0 coins, which replaces the field's initial 1000, so a first load
        // on a fresh install sets coins to 0.
        totalCoins = PlayerPrefs.GetInt("coins", 0);
        nbLettreMagique = PlayerPrefs.GetInt("lettremagique", 0);
        nbApparition = PlayerPrefs.GetInt("apparition", 0);
        nbFinnish = PlayerPrefs.GetInt("finnish", 0);
        nbVanish = PlayerPrefs.GetInt("vanish", 0);
        nbVision = PlayerPrefs.GetInt("vision", 0);

        bestScoreClassicKid = PlayerPrefs.GetInt("bestscoreclassickid", 0);
        bestScoreClassicEasy = PlayerPrefs.GetInt("bestscoreclassiceasy", 0);
        bestScoreClassicNormal = PlayerPrefs.GetInt("bestscoreclassicnormal", 0);
        bestScoreClassicHard = PlayerPrefs.GetInt("bestscoreclassichard", 0);

        bestScoreArcadeKid = PlayerPrefs.GetInt("bestscorearcadekid", 0);
        bestScoreArcadeEasy = PlayerPrefs.GetInt("bestscorearcadeeasy", 0);
        bestScoreArcadeNormal = PlayerPrefs.GetInt("bestscorearcadenormal", 0);
        bestScoreArcadeHard = PlayerPrefs.GetInt("bestscorearcadehard", 0);


        // -1 marks a missing key. If either the keyboard or the language was never stored, both
        // come from the system language through loadLangueDefault instead.
        int kb = PlayerPrefs.GetInt("clavierSelect", -1);
        int lg = PlayerPrefs.GetInt("langueselect", -1);
        if (kb == -1 || lg == -1)
        {
            loadLangueDefault();
        }
        else
        {
            // updateLangueAct(0) sets the language's default keyboard, so the stored keyboard is
            // assigned again after it: a keyboard chosen in settings is kept.
            KeyboardSelected = (allKeyboards)kb;
            langueSelected = (allLangues)lg;
            updateLangueAct(0);
            KeyboardSelected = (allKeyboards)kb;
        }

        // Each missing flag defaults to 1, so on a fresh install music, sound and both tutorials
        // start enabled and arcade starts locked.
        if (PlayerPrefs.GetInt("music", 1) == 1)
        {
            musicEnabled = true;
        }
        else
        {
            musicEnabled = false;
        }
        if (PlayerPrefs.GetInt("sound", 1) == 1)
        {
            soundEnabled = true;
        }
        else
        {
            soundEnabled = false;
        }
        if (PlayerPrefs.GetInt("tuto", 1) == 1)
        {
            showTuto = true;
        }
        else
        {
            showTuto = false;
        }
        if (PlayerPrefs.GetInt("tutoArcade", 1) == 1)
        {
            showTutoArcade = true;
        }
        else
        {
            showTutoArcade = false;
        }
        if (PlayerPrefs.GetInt("arcadeLocked", 1) == 1)
        {
            arcadeLocked = true;
        }
        else
        {
            arcadeLocked = false;
        }



        nbWordfound = PlayerPrefs.GetInt("nbWordfound", 0);
        nbBubblePopped = PlayerPrefs.GetInt("nbBubblePopped", 0);
        nbBubbleSaved = PlayerPrefs.GetInt("nbBubbleSaved", 0);
        nbBonusBought = PlayerPrefs.GetInt("nbBonusBought", 0);
        nbLetterMagiqueUsed = PlayerPrefs.GetInt("nbLetterMagiqueUsed", 0);
        nbApparitionUsed = PlayerPrefs.GetInt("nbApparitionUsed", 0);
        nbFinnishUsed = PlayerPrefs.GetInt("nbFinnishUsed", 0);
        nbVanishUsed = PlayerPrefs.GetInt("nbVanishUsed", 0);
        nbVisionUsed = PlayerPrefs.GetInt("nbVisionUsed", 0);
    }

    /// <summary>
    /// Maps the UI language code (TextManager_NotCollection.GetLang) to the word language; any
    /// unlisted code falls back to English.
    /// </summary>
    public static void loadLangueDefault()
    {
        // Unlike updateLangueAct, this writes nothing to PlayerPrefs and leaves languechanged
        // untouched; the choice is stored only when savePlayersPref runs. GetLang is called again
        // for each branch tested.
        if (TextManager_NotCollection.GetLang() == "fr")
        {
            langueSelected = allLangues.Francais;
            KeyboardSelected = allKeyboards.Azerty;
            Loader.words_lang = "fr";
        }
        else
            if (TextManager_NotCollection.GetLang() == "de")
        {
            langueSelected = allLangues.Deutsch;
            Loader.words_lang = "de";
            KeyboardSelected = allKeyboards.Qwertz;
        }
        else
            if (TextManager_NotCollection.GetLang() == "it")
        {
            langueSelected = allLangues.Italiano;
            Loader.words_lang = "it";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (TextManager_NotCollection.GetLang() == "es")
        {
            langueSelected = allLangues.Spanish;
            Loader.words_lang = "es";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (TextManager_NotCollection.GetLang() == "fi")
        {
            langueSelected = allLangues.Suomi;
            Loader.words_lang = "fi";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (TextManager_NotCollection.GetLang() == "da")
        {
            langueSelected = allLangues.Dansk;
            Loader.words_lang = "da";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (TextManager_NotCollection.GetLang() == "nl")
        {
            langueSelected = allLangues.Nederlands;
            Loader.words_lang = "nl";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (TextManager_NotCollection.GetLang() == "pt")
        {
            langueSelected = allLangues.Portuguese;
            Loader.words_lang = "pt";
            KeyboardSelected = allKeyboards.Qwerty;
        }
        else
            if (TextManager_NotCollection.GetLang() == "el")
        {
            langueSelected = allLangues.Greec;
            Loader.words_lang = "el";
            KeyboardSelected = allKeyboards.ςΕΡΤΥΘ;
        }
        else
            if (TextManager_NotCollection.GetLang() == "ru")
        {
            langueSelected = allLangues.Russian;
            Loader.words_lang = "ru";
            KeyboardSelected = allKeyboards.ЙЦУКЕН;
        }
        else
        {
            langueSelected = allLangues.English;
            KeyboardSelected = allKeyboards.Qwerty;
            Loader.words_lang = "en";
        }
    }
    public static void unlockArcade()
    {
        // Written without PlayerPrefs.Save, so the unlock is flushed at the next Save call.
        arcadeLocked = false;
        PlayerPrefs.SetInt("arcadeLocked", 0);
    }

    public static void updateAsk4Rate()
    {
        // Counts calls across sessions in the "ask4rate" key. The first four calls only store 1 to
        // 4; the fifth shows the prompt and stores 0, so the prompt appears on every fifth call.
        int ask4Rate = PlayerPrefs.GetInt("ask4rate", 0);
        ask4Rate += 1;
        if (ask4Rate >= 5)
        {
            PluginScript.Instance.showAsk4Rate();
            ask4Rate = 0;
        }
        PlayerPrefs.SetInt("ask4rate", ask4Rate);
        PlayerPrefs.Save();
    }

    public static void updateWordCompleted()
    {
        // Each update* method below follows the same order: bump the in-memory counter, queue
        // achievement ids on IncrementalPusher, then save all preferences so the new count
        // survives a quit.
        nbWordfound++;
        //Achievement
        IncrementalPusher.Instance.addToQueue(0);
        IncrementalPusher.Instance.addToQueue(1);
        IncrementalPusher.Instance.addToQueue(2);
        IncrementalPusher.Instance.addToQueue(3);
        IncrementalPusher.Instance.addToQueue(4);
        IncrementalPusher.Instance.addToQueue(5);
        savePlayersPref();
    }

    public static void updateBubblePopped()
    {
        nbBubblePopped++;
        IncrementalPusher.Instance.addToQueue(12);
        IncrementalPusher.Instance.addToQueue(13);
        IncrementalPusher.Instance.addToQueue(14);
        IncrementalPusher.Instance.addToQueue(15);
        savePlayersPref();
    }

    public static void updateBubbleSaved()
    {
        nbBubbleSaved++;
        IncrementalPusher.Instance.addToQueue(17);
        savePlayersPref();
    }

    public static void updateBonusBought()
    {
        nbBonusBought++;
        // The count is at least 1 after the increment whenever it started non-negative, so the
        // achievement is submitted on every purchase.
        if (nbBonusBought >= 1) { PluginScript.Instance.submitAchievement(18); }
        IncrementalPusher.Instance.addToQueue(19);
        IncrementalPusher.Instance.addToQueue(20);
        savePlayersPref();
    }

    public static void updateMagicLetter()
    {
        nbLetterMagiqueUsed++;
        IncrementalPusher.Instance.addToQueue(26);
        savePlayersPref();
    }

    public static void updateApparition()
    {
        nbApparitionUsed++;
        IncrementalPusher.Instance.addToQueue(27);
        savePlayersPref();
    }

    public static void updateFinnish()
    {
        nbFinnishUsed++;
        IncrementalPusher.Instance.addToQueue(28);
        savePlayersPref();
    }

    public static void updateVanish()
    {
        nbVanishUsed++;
        IncrementalPusher.Instance.addToQueue(29);
        savePlayersPref();
    }

    public static void updateVision()
    {
        nbVisionUsed++;
        IncrementalPusher.Instance.addToQueue(30);
        savePlayersPref();
    }

    public static int getPourcent(int valAct, int valTotale)
    {
        // Gives an integer percentage, truncated and capped at 100: 7 of 9 gives 700 / 9 = 77, and
        // 12 of 10 gives 100. A total of 0 throws DivideByZeroException, and negative results are
        // not clamped. 100 * valAct overflows int once valAct exceeds 21,474,836.
        int Pourcent = (100 * valAct) / valTotale;
        if (Pourcent > 100) { Pourcent = 100; }
        return Pourcent;
    }

    public static void hideAllPub()
    {
        // Stores 2 under "vibration", saves at once, then calls ManagerVars.Instance.hidePub.
        // unHideAllPub writes 0 to the same key but neither saves nor calls ManagerVars.
        PlayerPrefs.SetInt("vibration", 2);
        PlayerPrefs.Save();
        ManagerVars.Instance.hidePub();
    }
    public static void unHideAllPub()
    {
        PlayerPrefs.SetInt("vibration", 0);
    }

    public static bool shouldHidePub()
    {
        // Returns false unconditionally and does not read the "vibration" key.
        return false;
    }

    public static void startTweenPosition(GameObject _target, Vector3 _from, Vector3 _to, float _duration, UITweener.Method _method)
    {
        // Passes a null receiver and an empty method name, so no completion callback is set.
        startTweenPosition(_target, _from, _to, _duration, _method, null, string.Empty);
    }

    public static void startTweenPosition(GameObject _target, Vector3 _from, Vector3 _to, float _duration, UITweener.Method _method, GameObject _receiver, string _callWhenFinished)
    {
        // The target must already have a TweenPosition component. The fields are set before Reset
        // and enabling, so the restarted tween runs with the new from, to, duration, easing and
        // callback.
        TweenPosition tmpPosition = _target.GetComponent<TweenPosition>();
        tmpPosition.from = _from;
        tmpPosition.to = _to;
        tmpPosition.duration = _duration;
        tmpPosition.method = _method;
        tmpPosition.eventReceiver = _receiver;
        tmpPosition.callWhenFinished = _callWhenFinished;
        tmpPosition.Reset();
        tmpPosition.enabled = true;
    }

    public static void startTweenAlpha(GameObject _target, float _from, float _to, float _duration, UITweener.Method _method)
    {
        startTweenAlpha(_target, _from, _to, _duration, _method, null, string.Empty);
    }

    public static void startTweenAlpha(GameObject _target, float _from, float _to, float _duration, UITweener.Method _method, GameObject _receiver, string _callWhenFinished)
    {
        // Follows the same steps as startTweenPosition, on a TweenAlpha component that the target
        // must already have.
        TweenAlpha tmpAlpha = _target.GetComponent<TweenAlpha>();
        tmpAlpha.from = _from;
        tmpAlpha.to = _to;
        tmpAlpha.duration = _duration;
        tmpAlpha.method = _method;
        tmpAlpha.eventReceiver = _receiver;
        tmpAlpha.callWhenFinished = _callWhenFinished;
        tmpAlpha.Reset();
        tmpAlpha.enabled = true;
    }

    public static void startTweenScale(GameObject _target, Vector3 _from, Vector3 _to, float _duration, UITweener.Method _method)
    {
        startTweenScale(_target, _from, _to, _duration, _method, null, string.Empty);
    }

    public static void startTweenScale(GameObject _target, Vector3 _from, Vector3 _to, float _duration, UITweener.Method _method, GameObject _receiver, string _callWhenFinished)
    {
        // Follows the same steps as startTweenPosition, on a TweenScale component that the target
        // must already have.
        TweenScale tmpScale = _target.GetComponent<TweenScale>();
        tmpScale.from = _from;
        tmpScale.to = _to;
        tmpScale.duration = _duration;
        tmpScale.method = _method;
        tmpScale.eventReceiver = _receiver;
        tmpScale.callWhenFinished = _callWhenFinished;
        tmpScale.Reset();
        tmpScale.enabled = true;
    }

    public static int getRecordAct()
    {
        // Picks one of eight stored best scores by mode and difficulty. The final 0 is returned
        // only for a mode or difficulty value outside the enums.
        if (GameModeSelected == enumGameMode.Classic)
        {
            if (DifficultySelected == enumDifficulty.Kid)
            {
                return bestScoreClassicKid;
            }
            else
            if (DifficultySelected == enumDifficulty.Easy)
            {
                return bestScoreClassicEasy;
            }
            else
            if (DifficultySelected == enumDifficulty.Normal)
            {
                return bestScoreClassicNormal;
            }
            else
            if (DifficultySelected == enumDifficulty.Hard)
            {
                return bestScoreClassicHard;
            }
        }
        else
        if (GameModeSelected == enumGameMode.Arcade)
        {
            if (DifficultySelected == enumDifficulty.Kid)
            {
                return bestScoreArcadeKid;
            }
            else
            if (DifficultySelected == enumDifficulty.Easy)
            {
                return bestScoreArcadeEasy;
            }
            else
            if (DifficultySelected == enumDifficulty.Normal)
            {
                return bestScoreArcadeNormal;
            }
            else
            if (DifficultySelected == enumDifficulty.Hard)
            {
                return bestScoreArcadeHard;
            }
        }
        return 0;
    }
    /// <summary>
    /// This threshold is scaled to pixels in isTabletMoPub by the factor dpi / 160.
    /// </summary>
    private static float tabletMoPubSize = 728f;

    public static bool isTabletMoPub()
    {
        try
        {
            // Compares the shorter screen side in pixels with 728 × dpi / 160. At 320 dpi the
            // threshold is 1456 px, so a 1600 × 2560 screen passes and a 1080 × 1920 one does not.
            // A dpi of 0 makes the threshold 0, so any screen passes.
            float shortestSide = Mathf.Min(Screen.width, Screen.height);
            float ratio = (Screen.dpi / 160);

            return (shortestSide >= (tabletMoPubSize * ratio));
        }
        catch (Exception)
        {
        }
        return false;
    }

    public static bool isTablet()
    {
       try
        {
            // Works out the diagonal in inches from pixel size over dpi. 1080 × 1920 at 440 dpi
            // gives about 2.45 by 4.36, a 5.0 diagonal, so the result is false; 1600 × 2560 at 320
            // dpi gives 5 by 8, about 9.4, so it is true. Float division by a dpi of 0 gives
            // infinity rather than an exception, which makes the result true.
            float screenWidth = Screen.width / Screen.dpi;
            float screenHeight = Screen.height / Screen.dpi;

            double size = Math.Sqrt(Math.Pow(screenWidth, 2) + Math.Pow(screenHeight, 2));

            return (size >= 6);
       }
        catch (Exception)
        {
        }
        return false;
    }

    public static int adsType()
    {
        // Returns 3 when both size tests pass, 2 for a tablet that fails the shortest-side test,
        // and 1 otherwise. isTabletMoPub is consulted only after isTablet passes.
        if (isTablet())
        {
            if (isTabletMoPub())
            {
                return 3;
            }
            else { return 2; }
        }
        else
        {
            return 1;
        }
    }

}
