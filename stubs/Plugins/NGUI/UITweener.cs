// Stand-in for NGUI's UITweener: the base of the tweens. While enabled, each frame it moves its factor
// from 0 to 1 (or back) over duration, after delay, applies the eased value (OnUpdate), and when a
// one-way tween ends it disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    static public UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted = false;
    float mStartTime = 0f;
    float mDuration = 0f;
    float mAmountPerDelta = 1000f;
    float mFactor = 0f;

    public float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                mAmountPerDelta = System.Math.Abs(duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
            }
            return mAmountPerDelta;
        }
    }

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    protected virtual void Start() { Update(); }

    protected void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;

        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime) return;

        mFactor += amountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            if (current == null)
            {
                current = this;
                // Callbacks added while running are kept for next time; one-shot ones are dropped.
                List<EventDelegate> list = onFinished;
                onFinished = new List<EventDelegate>();
                EventDelegate.Execute(list);
                foreach (EventDelegate ed in list)
                    if (ed != null && !ed.oneShot && !onFinished.Contains(ed)) onFinished.Add(ed);
                current = null;
            }
        }
        else Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    protected void OnDisable() { mStarted = false; }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
        else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
        else if (method == Method.BounceIn) val = BounceLogic(val);
        else if (method == Method.BounceOut) val = 1f - BounceLogic(1f - val);
        // The eased value goes straight to OnUpdate in this stub; NGUI's UITweener also has an
        // animationCurve field and passes the eased value through animationCurve.Evaluate when the
        // curve is set, so the eased value is shaped further there.
        OnUpdate(val, isFinished);
    }

    static float BounceLogic(float val)
    {
        if (val < 0.363636f) return 7.5685f * val * val;
        if (val < 0.727272f) { val -= 0.545454f; return 7.5625f * val * val + 0.75f; }
        if (val < 0.90909f) { val -= 0.818181f; return 7.5625f * val * val + 0.9375f; }
        val -= 0.9545454f;
        return 7.5625f * val * val + 0.984375f;
    }

    // Plays towards the end (forward) or the beginning, from where the tween is now.
    public void Play(bool forward)
    {
        mAmountPerDelta = System.Math.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        enabled = true;
        Update();
    }

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    // Back to the start of the current direction, value applied; the delay counts again.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    abstract protected void OnUpdate(float factor, bool isFinished);

    // Adds (or reuses) a T on go and starts it from its beginning over duration.
    static public T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = System.Math.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}
