// Stand-in for the NGUI user-interface library's layout and input helpers: UIGrid,
// UICheckbox, UIButtonMessage, UISpriteAnimation and NGUITools.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 200;
    public float cellHeight = 200;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow)
            return;
        repositionNow = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            int column = maxPerLine > 0 ? i % maxPerLine : i;
            int row = maxPerLine > 0 ? i / maxPerLine : 0;
            Transform child = transform.GetChild(i);
            child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
        }
    }
}

public class UICheckbox : MonoBehaviour
{
    public bool startsChecked = true;
    bool started;
    bool checkedValue = true;

    /// <summary>Before Start a write also sets the state Start applies.</summary>
    public bool isChecked
    {
        get { return checkedValue; }
        set
        {
            checkedValue = value;
            if (!started)
                startsChecked = value;
        }
    }

    void Start()
    {
        started = true;
        checkedValue = startsChecked;
    }

    void OnClick()
    {
        checkedValue = !checkedValue;
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public int frameIndex;
    float delta;

    public void Reset()
    {
        frameIndex = 0;
        delta = 0;
    }

    void Update()
    {
        if (framesPerSecond <= 0)
            return;
        for (delta += Time.deltaTime; delta >= 1f / framesPerSecond; delta -= 1f / framesPerSecond)
            frameIndex++;
    }
}

public static class NGUITools
{
    /// <summary>A clone of prefab, the parent's last child, at local position zero, no rotation,
    /// scale one.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = new Vector3(1, 1, 1);
        return go;
    }

    /// <summary>Detaches at once, then destroys at the end of the frame.</summary>
    public static void Destroy(Object obj)
    {
        GameObject go = obj as GameObject;
        if (go != null)
            go.transform.parent = null;
        Object.Destroy(obj);
    }
}
