/*
 * Counts whole seconds up or down in a coroutine and exposes the value both as hours, minutes and
 * seconds and as a formatted string. Timer sets the start value and restarts the coroutine. Every
 * change of startTime, each tick included, recomputes the split fields and runs the onChanged
 * delegates while the object is active. When counting down, the loop ends at zero, and in either
 * mode it ends once the component is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UITimer : MonoBehaviour
{
    public enum TimeType
    {
        CountUp,
        CountDown,
    }

    public enum TimeFormat
    {
        Second,
        Minutes_Second,
        Hour_Minutes_Second,
    }

    #region Variable

    public TimeType CurrentTimeType = TimeType.CountDown;
    public TimeFormat CurrentTimeFormat = TimeFormat.Hour_Minutes_Second;

    public List<EventDelegate> onChanged = new List<EventDelegate>();

    // 时 分 秒
    public int hour { get; private set; }
    public int minute { get; private set; }
    public int second { get; private set; }

    private void Disable()
    {
        this.enabled = false;
    }
    private int mStartTime = 0;

    /// <summary>
    /// Setting the current value again does nothing, so onChanged fires only on real changes;
    /// Timer(5) when the value is already 5 raises no event.
    /// </summary>
    public int startTime
    {
        get { return mStartTime; }

        set
        {
            if (mStartTime != value)
            {
                mStartTime = value;
                _DealTime(startTime);
                if (NGUITools.GetActive(this) && EventDelegate.IsValid(onChanged))
                {
                    EventDelegate.Execute(onChanged);
                }
            }
        }
    }

    // 计时器显示
    public string timeString
    {
        get
        {
            return ToTimeString(CurrentTimeFormat);
        }
    }
    #endregion
    #region method
    // 第一个函数 开始计时
    // 单位 秒

    bool bStart = false;
    /// <summary>
    /// Enables the component because the tick loop runs only while it is enabled. The coroutine
    /// starts only when the object is active in the hierarchy; otherwise the value is set but
    /// nothing counts.
    /// </summary>
    public void Timer(int time)
    {
        this.enabled = true;
        bStart = false;
        startTime = time;
        if (this.gameObject.activeInHierarchy)
        {
            // Stopping any earlier tick loop first keeps two loops from counting at once.
            StopAllCoroutines();
            if (bStart==false)
            {
                StartCoroutine("_Timer");
                bStart = true;
            }
            
        }
    }

    IEnumerator _Timer()
    {
        while (true == this.enabled)
        {
            // Counts down only while the value is above 0, and up while it is 0 or more.
            // Disabling the component ends the loop after the current second.
            if (startTime > 0 || (CurrentTimeType == TimeType.CountUp && startTime >= 0))
            {
                yield return new WaitForSeconds(1f);
                if (CurrentTimeType == TimeType.CountDown)
                {
                    startTime -= 1;
                }
                else if (CurrentTimeType == TimeType.CountUp)
                {
                    startTime += 1;
                }
            }
            else
            {
                break;
            }
        }
    }

    // 计时器格式 转换成时间字符串
    public string ToTimeString(TimeFormat timeFormat)
    {
        // Minutes_Second folds the hours into the minute count, so 3725 seconds gives 62:05.
        // Hour_Minutes_Second gives 01:02:05, and Second gives 3725.
        string timeString = string.Empty;
        if (timeFormat == TimeFormat.Minutes_Second)
        {
            if (hour > 0)
            {
                timeString = string.Format("{0}:{1}", hour * 60 + minute, second.ToString("D2"));
            }
            else
            {
                timeString = string.Format("{0}:{1}", minute.ToString("D2"), second.ToString("D2"));
            }
        }
        else if (timeFormat == TimeFormat.Hour_Minutes_Second)
        {
            timeString = string.Format("{0}:{1}:{2}", hour.ToString("D2"), minute.ToString("D2"), second.ToString("D2"));
        }
        else if (timeFormat == TimeFormat.Second)
        {
            timeString = startTime.ToString();
        }

        return timeString;
    }
    #endregion

    #region Method

    // 处理时 分 秒
    private void _DealTime(int time)
    {
        // Integer division splits the seconds; 3725 becomes 1 hour, (3725 - 3600) / 60 = 2 minutes
        // and 5 seconds.
        this.hour = time / (60 * 60);
        this.minute = (time - this.hour * 60 * 60) / 60;
        this.second = time - this.hour * 60 * 60 - this.minute * 60;
    }

    /// <summary>
    /// Takes the settings, the enabled state and the onChanged list itself from an XDataUITimer on
    /// the same object, when one is present.
    /// </summary>
    void Awake()
    {
        XDataUITimer t = this.GetComponent<XDataUITimer>();

        if (t != null)
        {
            this.enabled = t.enabled;

            this.CurrentTimeType = t.CurrentTimeType;
            this.CurrentTimeFormat = t.CurrentTimeFormat;

            this.onChanged = t.onChanged;
        }
    }

    #endregion
}
