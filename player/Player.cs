// The host's part: the player's commands (show, tap, type, del, wait, back, pause, resume, quit)
// on the scene that Scene builds, as the engine and NGUI's input would deliver them.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Player
{
    public const float Frame = 1f / 30f;

    /// <summary>A fresh scene, run for a second: the home screen is up.</summary>
    public static void Start()
    {
        Scene.Build();
        Wait(1);
    }

    public static void Wait(float seconds)
    {
        EngineHost.Run(seconds, Frame);
    }

    /// <summary>The first active object of that name on the screen (a clone answers to its
    /// prefab's name too), depth-first from the scene's roots.</summary>
    public static GameObject Find(string name)
    {
        foreach (GameObject root in Roots())
        {
            GameObject found = Find(root.transform, name);
            if (found != null)
                return found;
        }
        return null;
    }

    static GameObject Find(Transform t, string name)
    {
        if (!t.gameObject.activeSelf)
            return null;
        if ((t.name == name || t.name == name + "(Clone)") && OnScreen(t))
            return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject found = Find(t.GetChild(i), name);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>Whether the object stands on the 600 x 1000 screen around the camera, as a phone
    /// shows it (the pause pushes the game panel 3000 units aside).</summary>
    static bool OnScreen(Transform t)
    {
        return Math.Abs(t.position.x) <= Screen.width / 2 && Math.Abs(t.position.y) <= Screen.height / 2;
    }

    static List<GameObject> Roots()
    {
        return EngineHost.Roots();
    }

    /// <summary>Taps a named object: false, and a line, when no such object is active.</summary>
    public static bool Tap(string name)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            Console.WriteLine("no active object named " + name);
            return false;
        }
        return Tap(go);
    }

    /// <summary>OnPress(true) and a touch for one frame, then OnPress(false) and OnClick, as
    /// NGUI's input does; an object without an enabled collider takes no tap.</summary>
    public static bool Tap(GameObject go)
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        if (collider == null || !collider.enabled)
        {
            Console.WriteLine(go.name + " takes no tap");
            return false;
        }
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        EngineHost.Touch();
        EngineHost.Step(Frame);
        if (go)
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (go)
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        EngineHost.Step(Frame);
        return true;
    }

    /// <summary>Taps the keyboard key of each letter in turn.</summary>
    public static bool Type(string letters)
    {
        foreach (char letter in letters)
        {
            KeyScript key = Key(k => !k.isBack && k.getLetter() == letter.ToString())
                ?? Key(k => !k.isBack && string.Equals(k.getLetter(), letter.ToString(), StringComparison.OrdinalIgnoreCase));
            if (key == null)
            {
                Console.WriteLine("no key for " + letter);
                return false;
            }
            Tap(key.gameObject);
        }
        return true;
    }

    /// <summary>Taps the back key.</summary>
    public static bool Del()
    {
        KeyScript key = Key(k => k.isBack);
        if (key == null)
        {
            Console.WriteLine("no back key");
            return false;
        }
        return Tap(key.gameObject);
    }

    static KeyScript Key(Predicate<KeyScript> match)
    {
        GameObject grid = Find("KeyboardGrid");
        if (grid == null)
            return null;
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            KeyScript key = grid.transform.GetChild(i).GetComponent<KeyScript>();
            if (key != null && key.gameObject.activeSelf && key.background.gameObject.activeSelf && OnScreen(key.transform) && match(key))
                return key;
        }
        return null;
    }

    public static void Back()
    {
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Step(Frame);
    }

    public static void Pause(bool paused)
    {
        EngineHost.ApplicationPause(paused);
        EngineHost.Step(Frame);
    }

    /// <summary>What a player would see: active panels and popups, the text of active labels,
    /// the grid row by row and the keyboard with each letter's state.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        List<string> panels = new List<string>();
        List<string> labels = new List<string>();
        foreach (GameObject root in Roots())
            Collect(root.transform, panels, labels);
        screen.AppendLine("panels: " + string.Join(", ", panels));
        foreach (string label in labels)
            screen.AppendLine("  " + label);
        GameObject grid = Find("GameGrid");
        GameObject keyboard = Find("KeyboardGrid");
        if (grid != null && keyboard != null && grid.transform.childCount > 0)
        {
            // The game stores the rows last row first.
            int perRow = grid.GetComponent<UIGrid>().maxPerLine;
            int rows = perRow > 0 ? grid.transform.childCount / perRow : 0;
            for (int row = 0; row < rows; row++)
            {
                screen.Append("  row " + (row + 1) + ":");
                for (int i = (rows - 1 - row) * perRow; i < (rows - row) * perRow; i++)
                    screen.Append(" " + Cell(grid.transform.GetChild(i).GetComponent<KeyScript>()));
                screen.AppendLine();
            }
            screen.Append("  keys:");
            for (int i = 0; i < keyboard.transform.childCount; i++)
                screen.Append(" " + Cell(keyboard.transform.GetChild(i).GetComponent<KeyScript>()));
            screen.AppendLine();
            screen.AppendLine("  (letter=placed, letter? misplaced, letter! not a word, letter- removed, letter* repeated)");
        }
        // Arcade: the life icons and the random bubble's icon have no text of their own.
        int lives = 0;
        for (int i = 0; i < 3; i++)
            if (Find("livePointsSprite" + i) != null)
                lives++;
        if (lives > 0)
            screen.AppendLine("  lives: " + lives);
        GameObject bubble = Find("randomSprite");
        if (bubble != null)
            screen.AppendLine("  bubble (randomItem): " + bubble.GetComponent<UISprite>().spriteName);
        return screen.ToString();
    }

    static void Collect(Transform t, List<string> panels, List<string> labels)
    {
        if (!t.gameObject.activeSelf || t.name == "GameGrid" || t.name == "KeyboardGrid")
            return;
        bool shown = OnScreen(t);
        if (shown && (t.name.StartsWith("Panel") || t.name.StartsWith("popupPrefab") || t.name.StartsWith("yesNoPrefab") || t.name == "aboutPopup"))
            panels.Add(t.name);
        UILabel label = t.GetComponent<UILabel>();
        if (shown && label != null && label.text != "")
            labels.Add((t.parent != null ? t.parent.name + "/" : "") + t.name + ": " + label.text.Replace("\n", " / "));
        for (int i = 0; i < t.childCount; i++)
            Collect(t.GetChild(i), panels, labels);
    }

    static string Cell(KeyScript key)
    {
        if (key.isBack)
            return "<del>";
        if (!key.background.gameObject.activeSelf || !key.letterLabel.gameObject.activeSelf)
            return key.isOnKeyboard ? "" : "_";
        string letter = key.getLetter();
        Color c = key.letterLabel.color;
        // Read by colour, as they look: the flags outlive the row and the word (setLetter clears
        // none), the memory penalty and the voleur. A known letter is shown half transparent; red
        // is a removed key on the keyboard and a non-word in the grid.
        string state = (c.g > 0.5f && c.r < 0.1f) || c.a < 0.9f ? "=" : c.r > 0.9f && c.g > 0.3f ? "?" : c.r > 0.9f ? (key.isOnKeyboard ? "-" : "!") : "";
        if (key.icon.gameObject.activeSelf && key.icon.spriteName.StartsWith("Keyboard_MultiKey"))
            state += "*";
        return letter + state;
    }

    /// <summary>Taps the grid cell at "ROW COLUMN", both counted from 1 as show numbers them.</summary>
    static void TapCell(string place)
    {
        string[] numbers = place.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        GameObject grid = Find("GameGrid");
        int row, column;
        int perRow = grid == null ? 0 : grid.GetComponent<UIGrid>().maxPerLine;
        int rows = perRow > 0 ? grid.transform.childCount / perRow : 0;
        if (numbers.Length != 2 || !int.TryParse(numbers[0], out row) || !int.TryParse(numbers[1], out column)
            || row < 1 || row > rows || column < 1 || column > perRow)
        {
            Console.WriteLine("no cell " + place);
            return;
        }
        Tap(grid.transform.GetChild((rows - row) * perRow + column - 1).gameObject);
    }

    /// <summary>Runs one command line; false when the player should stop.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string argument = words.Length > 1 ? words[1].Trim() : "";
        float seconds;
        switch (words[0])
        {
            case "show":
                Console.Write(Show());
                break;
            case "tap":
                if (argument.StartsWith("cell "))
                    TapCell(argument.Substring(5));
                else
                    Tap(argument);
                break;
            case "type":
                Type(argument);
                break;
            case "del":
                Del();
                break;
            case "wait":
                if (float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    Wait(seconds);
                else
                    Console.WriteLine("wait takes a number of seconds");
                break;
            case "back":
                Back();
                break;
            case "pause":
                Pause(true);
                break;
            case "resume":
                Pause(false);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command " + words[0] + " (show, tap NAME, tap cell ROW COLUMN, type LETTERS, del, wait SECONDS, back, pause, resume, quit)");
                break;
        }
        return !EngineHost.quitRequested;
    }
}
