// Stand-in for the NGUI user-interface library's tweens: UITweener and TweenPosition,
// TweenScale, TweenAlpha, TweenColor. They run on unscaled time; a Style.Once tween disables
// itself at the end, then sends callWhenFinished to eventReceiver when both are set.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear, EaseIn, EaseOut, EaseInOut, BounceIn
    }

    public enum Style
    {
        Once, Loop, PingPong
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float duration = 1;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float elapsed;

    public void Reset()
    {
        elapsed = 0;
        Sample(0);
    }

    /// <summary>
    /// This stub always advances on unscaled time, while NGUI's tweener can also follow scaled time
    /// through its ignoreTimeScale flag.
    /// </summary>
    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        float t = duration > 0 ? elapsed / duration : 1;
        if (style == Style.Loop)
            t = t % 1;
        else if (style == Style.PingPong)
            t = t % 2 > 1 ? 2 - t % 2 : t % 2;
        Sample(t > 1 ? 1 : t);
        if (style != Style.Once || t < 1)
            return;
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }

    void Sample(float t)
    {
        float f = t;
        if (method == Method.EaseIn)
            f = 1 - (float)System.Math.Cos(t * System.Math.PI / 2);
        else if (method == Method.EaseOut)
            f = (float)System.Math.Sin(t * System.Math.PI / 2);
        else if (method == Method.EaseInOut)
            f = (1 - (float)System.Math.Cos(t * System.Math.PI)) / 2;
        else if (method == Method.BounceIn)
            f = 1 - Bounce(1 - t);
        OnUpdate(f);
    }

    static float Bounce(float t)
    {
        // A ball dropped from 1 that bounces three times, each bounce a quarter as high.
        if (t < 1 / 2.75f)
            return 7.5625f * t * t;
        if (t < 2 / 2.75f)
            return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f)
            return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }

    protected static float Lerp(float from, float to, float f)
    {
        return from + (to - from) * f;
    }

    protected static Vector3 Lerp(Vector3 from, Vector3 to, float f)
    {
        return new Vector3(Lerp(from.x, to.x, f), Lerp(from.y, to.y, f), Lerp(from.z, to.z, f));
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1, 1, 1);
    public Vector3 to = new Vector3(1, 1, 1);

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Lerp(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1;
    public float to = 1;

    protected override void OnUpdate(float factor)
    {
        foreach (UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>())
            if (widget.gameObject == gameObject)
                widget.alpha = Lerp(from, to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = new Color(1, 1, 1, 1);
    public Color to = new Color(1, 1, 1, 1);

    protected override void OnUpdate(float factor)
    {
        Color c = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
        foreach (UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>())
            if (widget.gameObject == gameObject)
                widget.color = c;
    }
}
