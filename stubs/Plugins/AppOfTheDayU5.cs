// Stand-in for the maker's cross-promotion ("app of the day") plugin. A plain stand-in: no real
// service; it keeps the key it is handed and prints one line.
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

    public void AppOfTheDayReady(string key)
    {
        this.key = key;
        Console.WriteLine("[ads] app of the day ready: " + key);
    }
}
