using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Each test starts from a fresh scene, fresh prefs and signed out of game services.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        AndroidPlugin.GameServices.Reset();
        PluginScript.answerPaid = false;
    }

    /// <summary>A fresh scene with the device language of LANG (e.g. fr_FR.UTF-8).</summary>
    protected static void Start(string lang = "en_US.UTF-8")
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        Player.Start();
    }

    protected static T Get<T>(string name) where T : Component
    {
        GameObject go = Player.Find(name);
        return go == null ? null : go.GetComponent<T>();
    }

    protected static bool Active(string name)
    {
        GameObject go = Player.Find(name);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>A word's base letters, as a player types it on the keys (ABBÉ gives ABBE).</summary>
    protected static string Naked(string word)
    {
        return string.Concat(word.Select(c => Values.getNakedLetter(c.ToString())));
    }

    /// <summary>Runs an action and returns what it printed.</summary>
    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    public void Dispose()
    {
        EngineHost.UnloadAll();
        File.Delete(prefs);
    }
}
