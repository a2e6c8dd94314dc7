#:project ../src/Game.csproj
// Remakes src/Resources/allcaps/<lang>.bytes and src/Resources/bloom/<lang>.bytes from a word list
// (one word per line, UTF-8) with the game's own Loader.CreateBinary and Loader.fillBloomFilter.
// Run from the project folder: dotnet run words/make.cs <lang> <list>
#:property Nullable=disable
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

string lang = args[0];
foreach (Values.allLangues l in Enum.GetValues<Values.allLangues>())
{
    Values.langueSelected = l;
    Values.updateLangueAct(0);
    if (Loader.words_lang == lang)
        break;
}
// The keyboard's letters; Danish adds its own three keys (ClavierScript.reset).
string keys = string.Concat(Values.getKeyboard()).ToUpperInvariant() + (lang == "da" ? "ÅÆØ" : "");

// Greek is written in capitals without accents.
string Written(string w) => lang == "el" ? string.Concat(w.Select(c => Loader.Normalize(c.ToString()))).ToUpperInvariant() : w.ToUpperInvariant();

SortedSet<string> kept = new SortedSet<string>(StringComparer.Ordinal);
foreach (string line in File.ReadLines(args[1]))
{
    string w = line.Trim();
    // Letters only (no apostrophe, hyphen, digit or dot); no capitalised entry (names), except
    // German nouns.
    if (w.Length < 4 || w.Length > 10 || !w.All(char.IsLetter) || w.Skip(1).Any(char.IsUpper)
        || (char.IsUpper(w[0]) && lang != "de"))
        continue;
    w = Written(w);
    if (w.All(c => keys.Contains(Loader.Normalize(c.ToString()))))
        kept.Add(w);
}
// The tutorial, arcade-tutorial and vision words always stay in.
foreach (string name in new[] { "tuto", "tutoArcade", "visionTuto" })
{
    foreach (string w in (IEnumerable)typeof(Values).GetField(name + lang).GetValue(null))
        kept.Add(Written(w));
}

string resources = Path.Combine(AppContext.BaseDirectory, "Resources", "allcaps");
File.WriteAllLines(Path.Combine(resources, lang + ".txt"), kept);
string work = Directory.CreateTempSubdirectory().FullName;
string project = Directory.GetCurrentDirectory();
Directory.CreateDirectory(Path.Combine(work, "Assets", "Resources"));
Directory.SetCurrentDirectory(work);
IEnumerator build = Loader.CreateBinary(lang);
while (build.MoveNext())
{
}
Directory.SetCurrentDirectory(project);
File.Delete(Path.Combine(resources, lang + ".txt"));
File.Copy(Path.Combine(work, "Assets", "Resources", lang + ".bytes"), Path.Combine("src", "Resources", "allcaps", lang + ".bytes"), true);
File.Copy(Path.Combine(work, "Assets", "Resources", lang + ".bytes"), Path.Combine(resources, lang + ".bytes"), true);

Loader.words = null;
Loader.fillBloomFilter();
BitArray bits = (BitArray)typeof(Filter<string>).GetField("bits", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Loader.bloomFilter);
byte[] bytes = new byte[(bits.Length + 7) / 8];
bits.CopyTo(bytes, 0);
File.WriteAllBytes(Path.Combine("src", "Resources", "bloom", lang + ".bytes"), bytes);
Console.WriteLine(lang + ": " + kept.Count + " words");
