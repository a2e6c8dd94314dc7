// Stand-in for the game engine's services the scripts call: Time (the simulated clock),
// Input (keys and touches the host marks for one frame), Screen (a 600 x 1000 portrait phone),
// Application, PlayerPrefs (kept in the file that PLAYERPREFS_FILE names), Resources (files under
// Resources/ beside the program), Debug (to standard error), TextAsset and WaitForSeconds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        internal static float unscaledDeltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return EngineHost.keysDown.Contains(key);
        }

        public static int touchCount
        {
            get { return EngineHost.touching ? 1 : 0; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return EngineHost.touching && button == 0;
        }
    }

    public static class Screen
    {
        public static int width = 600;
        public static int height = 1000;
        public static float dpi = 160;
    }

    public static class Application
    {
        public static bool isPlaying = true;

        /// <summary>From LANG, e.g. fr_FR.UTF-8 gives French; unset gives Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                string code = lang.Split('.')[0].Replace('-', '_');
                if (code.StartsWith("zh"))
                    return code == "zh_TW" || code == "zh_HK" ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                Dictionary<string, SystemLanguage> other = new Dictionary<string, SystemLanguage>
                {
                    { "nb", SystemLanguage.Norwegian }, { "nn", SystemLanguage.Norwegian }, { "sr", SystemLanguage.SerboCroatian },
                    { "hr", SystemLanguage.SerboCroatian }, { "he", SystemLanguage.Hebrew }
                };
                string iso = code.Split('_')[0];
                if (other.ContainsKey(iso))
                    return other[iso];
                SystemLanguage found;
                try
                {
                    string english = System.Globalization.CultureInfo.GetCultureInfo(iso).EnglishName.Split(' ')[0];
                    if (iso.Length >= 2 && Enum.TryParse(english, out found))
                        return found;
                }
                catch (System.Globalization.CultureNotFoundException)
                {
                }
                return SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[browser] would open " + url);
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            EngineHost.quitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
                        }
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            // Any stored value that parses as an int is returned, even one set with SetString,
            // whereas Unity keeps int and string entries apart and returns the default.
            return Values.ContainsKey(key) && int.TryParse(Values[key], out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.ContainsKey(key) ? Values[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in Values)
                text.Append(pair.Key).Append('\t').Append(pair.Value.Replace("\\", "\\\\").Replace("\n", "\\n")).Append('\n');
            File.WriteAllText(FilePath, text.ToString());
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            // Only .txt and .bytes files are found, each as a TextAsset; Unity also loads other
            // text extensions such as .json and .csv, and other asset kinds.
            foreach (string extension in new string[] { ".txt", ".bytes" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                    return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
            }
            return null;
        }

        public static Object Load(string path, Type type)
        {
            // The type is ignored here; Unity returns only an asset of that type.
            return Load(path);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("warning: " + message);
        }

        public static void LogError(object message)
        {
            EngineHost.LogError("error: " + message);
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
