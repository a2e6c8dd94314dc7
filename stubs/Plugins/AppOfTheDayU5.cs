// Stand-in for the maker's cross-promotion ("app of the day") plugin. A plain stand-in: no real
// service; once after start it reports a key of its own making, keeps the key it is handed and
// prints one line.
using System;
using UnityEngine;

public class AppOfTheDayU5 : MonoBehaviour
{
    public static AppOfTheDayU5 Instance;

    /// <summary>The last key the plugin reported ready.</summary>
    public string key;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>The service reports its app of the day once after start, through the scene's event
    /// handler, with a key of the day.</summary>
    void Start()
    {
        if (AndroidPlugin.EventHandler.Current != null)
            AndroidPlugin.EventHandler.Current.Mmusia_AppOfTheDayReady("app-of-the-day-" + DateTime.UtcNow.ToString("yyyyMMdd"));
    }

    public void AppOfTheDayReady(string key)
    {
        this.key = key;
        Console.WriteLine("[ads] app of the day ready: " + key);
    }
}
