// Stand-in for the NGUI user-interface library's widgets (UIWidget, UILabel, UISprite,
// UITexture, UIFont): each holds what it would draw, for the player to print.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";

    /// <summary>The text's size in characters: x the longest line, y the line count.</summary>
    public Vector2 relativeSize
    {
        get
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
                longest = line.Length > longest ? line.Length : longest;
            return new Vector2(longest, lines.Length);
        }
    }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
}

public class UIFont : MonoBehaviour
{
    public UIFont replacement;
}
