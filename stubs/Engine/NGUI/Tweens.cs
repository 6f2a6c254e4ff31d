// Stand-in for NGUI: tweens, which move a value from 'from' to 'to' over their duration and then call back, and the typewriter effect.
using System.Collections.Generic;
using UnityEngine;

public abstract partial class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    /// <summary>The tween whose finish callbacks are running.</summary>
    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    /// <summary>When set with callWhenFinished, gets that message, with the tween as argument, on finishing.</summary>
    public GameObject eventReceiver;
    public string callWhenFinished;

    EventDelegate.Owned mOnFinished;
    float mFactor;
    bool mForward = true;
    bool mStarted;
    float mWait;

    protected UITweener() { mOnFinished = new EventDelegate.Owned(this); }

    public List<EventDelegate> onFinished { get { return EventDelegate.Own(this, ref mOnFinished); } }

    /// <summary>
    /// A tween that wakes with 'from' equal to 'to' (as one the scripts add, or one on a blank placeholder, does)
    /// holds the value its object has, rather than pulling it to a default.
    /// </summary>
    void Awake() { HoldIfUnset(); }

    protected abstract void HoldIfUnset();

    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

    /// <summary>Plays towards 'to' (or back towards 'from') from where the tween stands.</summary>
    public void Play(bool forward = true)
    {
        mForward = forward;
        enabled = true;
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>Goes back to the start of the direction it plays in; the delay counts again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mForward ? 0f : 1f;
        Sample(mFactor, false);
    }

    /// <summary>Tween time is real time: a dialog still opens while the game is paused with Time.timeScale.</summary>
    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= dt;
            if (mWait > 0f) return;
            dt = -mWait;
        }
        float step = duration > 0f ? dt / duration : 1f;
        mFactor += mForward ? step : -step;
        if (style == Style.Loop)
        {
            mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mForward = false; }
            else if (mFactor < 0f) { mFactor = -mFactor; mForward = true; }
        }
        else if (mFactor >= 1f || mFactor <= 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finished();
            return;
        }
        Sample(mFactor, false);
    }

    void Finished()
    {
        UITweener before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
        finally { current = before; }
    }

    /// <summary>Applies the value at 'factor' of the way, shaped by the method.</summary>
    protected void Sample(float factor, bool isFinished)
    {
        float f = Mathf.Clamp01(factor);
        switch (method)
        {
            case Method.EaseIn: f = 1f - Mathf.Cos(f * Mathf.PI * 0.5f); break;
            case Method.EaseOut: f = Mathf.Sin(f * Mathf.PI * 0.5f); break;
            case Method.EaseInOut: f = (1f - Mathf.Cos(f * Mathf.PI)) * 0.5f; break;
        }
        OnUpdate(f, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>Gets or adds the tween on go and starts it afresh, forward, once, over duration.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.mStarted = false;
        tween.mFactor = 0f;
        tween.mForward = true;
        tween.style = Style.Once;
        tween.duration = duration;
        tween.eventReceiver = null;
        tween.callWhenFinished = null;
        tween.enabled = true;
        return tween;
    }

    /// <summary>A tween of no duration takes its end value at once, and finishes, with its callbacks, on the next frame.</summary>
    protected void JumpIfInstant()
    {
        if (duration <= 0f) Sample(1f, false);
    }
}

public partial class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    protected override void HoldIfUnset() { if (from == to) from = to = value; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = tween.value;
        tween.to = pos;
        tween.JumpIfInstant();
        return tween;
    }
}

public partial class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    protected override void HoldIfUnset() { if (from == to) from = to = value; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = tween.value;
        tween.to = scale;
        tween.JumpIfInstant();
        return tween;
    }
}

/// <summary>Tweens the alpha of the widget or panel on its object, or else of the first one below it.</summary>
public partial class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect Rect()
    {
        UIRect rect = GetComponent<UIRect>();
        return rect != null ? rect : GetComponentInChildren<UIRect>();
    }

    public float value
    {
        get { UIRect rect = Rect(); return rect != null ? rect.alpha : 1f; }
        set { UIRect rect = Rect(); if (rect != null) rect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

    protected override void HoldIfUnset() { if (from == to) from = to = value; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        tween.JumpIfInstant();
        return tween;
    }
}

/// <summary>
/// Types out its label's text when enabled or Reset, at 20 letters a second of game time. The label keeps its whole
/// text all along (nothing is drawn here); onFinished runs when the typing time is over, or at once on Finish.
/// </summary>
public partial class TypewriterEffect : MonoBehaviour
{
    const float LettersPerSecond = 20f;

    EventDelegate.Owned mOnFinished;
    bool mRestart = true;
    bool mTyping;
    float mLeft;

    public TypewriterEffect() { mOnFinished = new EventDelegate.Owned(this); }

    public List<EventDelegate> onFinished { get { return EventDelegate.Own(this, ref mOnFinished); } }

    void OnEnable() { mRestart = true; }

    public void Reset() { mRestart = true; }

    void Update()
    {
        if (mRestart)
        {
            mRestart = false;
            mTyping = true;
            UILabel label = GetComponent<UILabel>();
            mLeft = (label != null ? label.text.Length : 0) / LettersPerSecond;
        }
        if (!mTyping) return;
        mLeft -= Time.deltaTime;
        if (mLeft <= 0f) Finish();
    }

    /// <summary>Ends the typing now, if it is going on or about to start.</summary>
    public void Finish()
    {
        if (!mTyping && !mRestart) return;
        mTyping = false;
        mRestart = false;
        EventDelegate.Execute(onFinished);
    }
}
