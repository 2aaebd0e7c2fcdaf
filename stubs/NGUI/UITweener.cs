// Stand-in for NGUI's UITweener: the base of the tweens, moving a value from its start to its end over time as frames run.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each frame (Update, with Time.deltaTime) the factor moves 1/duration per second towards the end
/// of the current direction; a Once tween then stops (enabled = false) and runs onFinished, a
/// Loop starts over and a PingPong turns back.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    [SerializeField] Style style = Style.Once;
    [SerializeField] float delay = 0f;
    [SerializeField] float duration = 1f;

    /// <summary>Run when a Once tween reaches its end.</summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mStartTime;
    float mFactor;
    float mDirection = 1f;

    /// <summary>How far along the tween is, 0 (start) to 1 (end).</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp(value, 0f, 1f); }
    }

    float amountPerDelta
    {
        get { return duration > 0f ? mDirection / duration : mDirection * 1000f; }
    }

    void Start()
    {
        Update();
    }

    void Update()
    {
        float time = Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime)
        {
            return;
        }
        mFactor += amountPerDelta * Time.deltaTime;
        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mDirection = -mDirection;
            }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp(mFactor, 0f, 1f);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp(factor, 0f, 1f), isFinished);
    }

    /// <summary>Plays towards the end (forward) or back towards the start.</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
        Update();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Goes back to the start of the current direction, waiting for the delay again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Sets the tweened value for factor (0 to 1).</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    /// <summary>The T tween of go (added when it has none), set to run once over duration from now.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }

    /// <summary>For a tween begun with no duration: jumps to the end at once.</summary>
    protected void Finish()
    {
        if (duration <= 0f)
        {
            Sample(1f, true);
            enabled = false;
        }
    }
}
