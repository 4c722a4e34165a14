// Stand-in for NGUI's UITweener, TweenPosition and TweenScale (headless, driven by the frame loop, see README).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay = 0f;
    public float duration = 1f;
    public AnimationCurve animationCurve;
    float elapsed;

    // Sets the value between `from` (0) and `to` (1); exactly `to` once finished.
    protected abstract void Sample(float factor, bool isFinished);

    // Starts (or restarts) a tween of type T on the object, from its current value.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp.elapsed = 0f;
        comp.enabled = true;
        return comp;
    }

    // Time counts from Begin; after the delay the value follows the curve (a null curve is linear).
    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? (elapsed - delay) / duration : (elapsed >= delay ? 1f : -1f);
        if (t < 0f)
        {
            return;
        }
        if (t >= 1f)
        {
            Sample(1f, true);
            enabled = false;
            return;
        }
        Sample(animationCurve != null ? animationCurve.Evaluate(t) : t, false);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor, bool isFinished)
    {
        transform.localPosition = isFinished ? to : from + (to - from) * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = go.transform.localPosition;
        comp.to = pos;
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor, bool isFinished)
    {
        transform.localScale = isFinished ? to : from + (to - from) * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = go.transform.localScale;
        comp.to = scale;
        return comp;
    }
}
