/*
 * Animates a UILabel toward an integer target and then calls a finish callback. SetRollNum stores
 * the target, sizes a digit array to its decimal length and starts the coroutine that RollType
 * selects. UNIT_ROLL counts up from zero in equal steps. SAME_TIME_ROLL_AND_TURN_STOP shows random
 * digits and fixes them from the units digit upward, one every DigitDeltaTime after StartTime.
 * Awake can replace the settings with those of an XDataNumberRollEffect on the same object.
 */
using UnityEngine;
using System;
using System.Collections;
public class NumberRollEffect : MonoBehaviour
{
    /// <summary>
    /// Values are digit positions counted from the right, starting at 1; a digit's array index is
    /// its value minus 1.
    /// </summary>
    public enum Digit
    {
        Unit = 1, // 个位
        Ten = 2, // 十位
        Hundred = 3, // 百位
        // 千万位数太大不要考虑
    }

    // 滚动方式
    public XDataNumberRollEffect.RollEffectType RollType = XDataNumberRollEffect.RollEffectType.SAME_TIME_ROLL_AND_TURN_STOP;
    public float StartTime = 0.6f;
    public float DigitDeltaTime = 0.3f;
    public float RollDeltaTime = 0.01f;



    private int iNumber = 0;
    private int iLengthOfNumber = 0;
    private int[] mArrayShowNumber;
    private float TotalTime = 0f;


    public delegate void OnFinish_Handle();

    public event OnFinish_Handle onFinished;

    /// <summary>
    /// Replaces any earlier callback rather than adding to it, and leaves any roll already running
    /// in place, so a second call runs a second coroutine alongside the first.
    /// </summary>
    public void SetRollNum(int num, OnFinish_Handle callback)
    {
        // 初始化变量
        iNumber = num;
        iLengthOfNumber = _GetLengthOfNumber(iNumber);
        mArrayShowNumber = new int[iLengthOfNumber];

        this.onFinished = callback;

        // 两种方式滚动
        _RollNum();
    }

    // 分发滚动方式
    private void _RollNum()
    {
        if (RollType == XDataNumberRollEffect.RollEffectType.UNIT_ROLL)
        {
            //  A每一位数字 独自滚动 别的还是最终值
            // 每次都动 多少步数 每次滚动时间
            float totalTime = StartTime + (iLengthOfNumber - 1) * DigitDeltaTime;
            float wantTime = 0;
            if (iNumber > 0)
            {
                wantTime = totalTime / iNumber;
            }
            // 滚动时间最小间隔 0.02f
            float deltaTime = _GetRollDeltaTime(wantTime);
            StartCoroutine(_UnitRoll(deltaTime));
        }
        else if (RollType == XDataNumberRollEffect.RollEffectType.SAME_TIME_ROLL_AND_TURN_STOP)
        {
            //  每一位数字同时滚动 一位一位停止
            float deltaTime = this.RollDeltaTime;
            StartCoroutine(_SameTimeRollAndTurnStop(deltaTime));
        }
    }

    // 每一位数字 分别滚动
    IEnumerator _UnitRoll(float deltaTime)
    {

        // step 计算
        int step = _GetRollStep(StartTime + (iLengthOfNumber - 1) * DigitDeltaTime, deltaTime, iNumber);
        int curNum = 0;

        while (true)
        {
            // A target of 0 or below skips every wait and finishes at once. Otherwise the loop
            // ends on the pass after curNum reaches or passes iNumber, and then shows the exact
            // target.
            if (curNum < iNumber)
            {
                yield return new WaitForSeconds(deltaTime);
                curNum += step;
                _UpdateShow(curNum);
            }
            else
            {
                _UpdateShow(iNumber);
                if (onFinished != null)
                {
                    onFinished();
                }
                break;
            }
        }
    }

    // 单步，一位数停止
    IEnumerator _SameTimeRollAndTurnStop(float deltaTime)
    {
        // Each tick advances TotalTime before drawing and then waits. The roll finishes after the
        // tick on which TotalTime passes the stop time of the highest digit.
        TotalTime = 0;
        while (true)
        {
            TotalTime += deltaTime;
            for (int idx = 0; idx < iLengthOfNumber; idx++)
            {
                _SetEveryDigit(TotalTime, (Digit)(idx + 1));
            }

            yield return new WaitForSeconds(deltaTime);

            if (TotalTime > StartTime + (iLengthOfNumber - 1) * DigitDeltaTime)
            {
                if (onFinished != null)
                {
                    onFinished();
                }
                break;
            }
        }
    }

    // 单步滚动 每一位数同时滚动，一位一位停止
    // 依次设置每一位数，totalTime是当前已滚动的总时间 curType为当前要设置的数字类型
    private void _SetEveryDigit(float totalTime, Digit curType)
    {
        // Digit n stops at StartTime + (n - 1) * DigitDeltaTime. Example: with 0.6 and 0.3, the
        // units stop at 0.6, the tens at 0.9 and the hundreds at 1.2.
        float curTime = StartTime + ((int)curType - 1) * DigitDeltaTime;
        if (totalTime >= curTime)
        {
            mArrayShowNumber[(int)curType - 1] = _GetNumberOfDigit(iNumber, curType);
        }
        else
        {
            mArrayShowNumber[(int)curType - 1] = UnityEngine.Random.Range(0, 9);
        }

        // The label is redrawn after each digit, so one tick updates it once per digit.
        _UpdateShow(_GetValueOfArray());
    }

    /// <summary>
    /// Reads from the highest index down, so index 0 ends up as the units digit. Example: the array
    /// {4, 2, 1} builds 1, then 12, then 124.
    /// </summary>
    private int _GetValueOfArray()
    {
        int valueOfArray = 0;
        for (int idx = iLengthOfNumber - 1; idx >= 0; idx--)
        {
            valueOfArray *= 10;
            valueOfArray = valueOfArray + mArrayShowNumber[idx];
        }

        return valueOfArray;
    }

    public UILabel LabelNum;
    // 更新显示
    private void _UpdateShow(int value)
    {
        if (LabelNum != null)
        {
            LabelNum.text = string.Format("{0}", value);
        }
    }


    // 获取一个数字的长度 通过字符串来求
    private int _GetLengthOfNumber(int num)
    {
        // Example: 305 gives 3, and 0 gives 1.
        string str = num.ToString();
        return str.Length;
    }

    // 获取number的某一位数
    private int _GetNumberOfDigit(int num, Digit type)
    {
        // Divides by 10 once for each position above the units, then keeps the last digit.
        // Example: 305 at Hundred divides twice to 3 and returns 3; at Ten it gives 30, then 0.
        int numTemp = num;
        for (int idx = 0; idx < (int)type - 1; idx++)
        {
            numTemp = numTemp / 10;
        }
        numTemp = numTemp % 10;

        return numTemp;
    }

    private float _GetRollDeltaTime(float wantTime)
    {
        return Mathf.Max(wantTime, 0.02f);
    }

    /// <summary>
    /// Only the integer part of totalTime is used, so a total under one second leaves step at the
    /// floor of 1; the result is never below 1.
    /// </summary>
    private int _GetRollStep(float totalTime, float deltaTime, int num)
    {
        int step = 0;
        if ((int)totalTime != 0)
        {
            step = (int)(deltaTime * num / (int)totalTime);
        }
        step = Mathf.Max(step, 1);
        return step;
    }

    void OnDestroy()
    {
        onFinished = null;
    }

    /// <summary>
    /// Copies the label, timings, roll type and enabled state from an XDataNumberRollEffect on the
    /// same object, when present, over the serialized values.
    /// </summary>
    void Awake()
    {
        XDataNumberRollEffect t = this.GetComponent<XDataNumberRollEffect>();

        if (t != null)
        {
            this.enabled = t.enabled;

            this.LabelNum = t.LabelNum;
            this.StartTime = t.StartTime;
            this.DigitDeltaTime = t.DigitDeltaTime;
            this.RollDeltaTime = t.RollDeltaTime;
            this.RollType = t.RollType;
        }
    }
}
