// Stand-in for NGUI's UITweener and its TweenAlpha, TweenPosition, TweenScale, TweenRotation and TweenTransform:
// each frame the tween moves its factor over the engine's Time.deltaTime (the scripts never change the time scale,
// so ignoreTimeScale is only kept), eases it, samples it through OnUpdate, and once it passes the end it samples
// the end, disables itself and calls its onFinished delegates.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>
    /// NGUI's Method also offers BounceIn and BounceOut; this stub has only these four, so Sample
    /// eases just these.
    /// </summary>
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

    public Method method = Method.Linear;
    public AnimationCurve animationCurve;
    public bool ignoreTimeScale = true;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    int mDirection = 1;

    void Update()
    {
        // NGUI's UITweener also has a start delay and Loop and PingPong styles; here every tween
        // runs once, so passing either end of 0 to 1 always finishes it.
        mFactor += (duration > 0f ? 1f / duration : 1000f) * mDirection * Time.deltaTime;
        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else Sample(mFactor, false);
    }

    /// <summary>Eases the factor by the method and the animation curve and hands it to OnUpdate.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        const float pi2 = Mathf.PI * 2f;
        switch (method)
        {
            case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
            case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
            case Method.EaseInOut: val = val - Mathf.Sin(val * pi2) / pi2; break;
        }
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }

    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mFactor = mDirection < 0 ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { onFinished.Clear(); EventDelegate.Add(onFinished, del); }
    public void SetOnFinished(EventDelegate del) { onFinished.Clear(); onFinished.Add(del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
    public void RemoveOnFinished(EventDelegate del) { EventDelegate.Remove(onFinished, del); }

    /// <summary>The object's tween of that type (added if missing), restarted from the beginning, forwards.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDirection = 1;
        comp.animationCurve = null;
        comp.enabled = true;
        return comp;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    float mAlpha = 1f;

    /// <summary>The alpha of the object's widget or panel.</summary>
    public float value
    {
        get { UIRect rect = GetComponent<UIRect>(); return rect != null ? rect.alpha : mAlpha; }
        set { UIRect rect = GetComponent<UIRect>(); if (rect != null) rect.alpha = value; mAlpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.transform.localScale;
        comp.to = scale;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenRotation : UITweener
{
    /// <summary>Euler angles; fields, since scripts change single components (to.z += 360).</summary>
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localRotation = Quaternion.Euler(new Vector3(
            Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.transform.localRotation.eulerAngles;
        comp.to = rot.eulerAngles;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    Vector3 mPos, mScale;
    Quaternion mRot;
    bool mCaptured;

    /// <summary>Moves the object from `from` (or where it stood at the first sample) to `to`, in world space.</summary>
    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null) return;
        Transform t = transform;
        if (!mCaptured) { mCaptured = true; mPos = t.position; mRot = t.rotation; mScale = t.localScale; }
        Vector3 pos = from != null ? from.position : mPos;
        Vector3 scale = from != null ? from.localScale : mScale;
        Quaternion rot = from != null ? from.rotation : mRot;
        t.position = pos * (1f - factor) + to.position * factor;
        t.localScale = scale * (1f - factor) + to.localScale * factor;
        t.rotation = Quaternion.Slerp(rot, to.rotation, factor);
    }

    public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
    {
        TweenTransform comp = Begin<TweenTransform>(go, duration);
        comp.from = from;
        comp.to = to;
        comp.mCaptured = false;
        if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
        return comp;
    }
}
