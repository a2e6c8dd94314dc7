// The host's part: `dotnet run --project player` builds the scene, starts it and reads commands,
// one a line, from standard input until quit or the end of input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Player.Start();
        string line;
        while ((line = Console.ReadLine()) != null && Player.Execute(line))
        {
        }
        // The app leaves the screen before it ends, as on a phone: the scripts save their state.
        EngineHost.ApplicationPause(true);
        PlayerPrefs.Save();
    }
}
