/*
 * Drives the surrender button. It waits until the surrender system reports the feature as active,
 * sends a surrender proposal on click, and then shows a 120-second cooldown as a shrinking fill
 * and a whole-second label. The cooldown is stored as a start time, mEnterCDTime. ShowCDTime turns
 * it into the remaining seconds, mCDTime, and hands the per-tick countdown to the TimeCountDown
 * coroutine. A click can start the cooldown, and so can a cooldown value held by the surrender
 * system, which is read on enable and on each propose notification.
 */
using UnityEngine;
using System.Collections;
using PlayerUIManager;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Others;

public class CapitulateButton : MonoBehaviour 
{
    public const float CDTIME = 120f;   // 认输CD时间

    /// <summary>
    /// Copied from the surrender system by CheckButtonState; while false, clicks are ignored.
    /// </summary>
    public bool isActived { get; private set; }
    public bool isCD                    { get; private set; }

    
    /// <summary>
    /// The give-up icon uses this alpha until the system becomes active; CheckButtonState can raise
    /// it to 1 but nothing here lowers it again.
    /// </summary>
    private float mUnusedAlpha;
    private GameObject mCapitulateBtnCDTime;
    private UISprite mCDSprite;
    private UILabel mCDLabel;
    /// <summary>
    /// Time.time-based moment the cooldown counts from; remaining seconds are CDTIME - (Time.time -
    /// mEnterCDTime).
    /// </summary>
    private float mEnterCDTime;
    /// <summary>
    /// Remaining cooldown seconds; 0 means no countdown is known, which is the test used before
    /// reading the system's CDTime.
    /// </summary>
    private float mCDTime;
    private UIWidget mWidget;
    
    
    private DetailInfoTipPanel mDetailTipPanel;


    void Awake()
    {
        // The data component is read before Init so that InitComponent already sees mUnusedAlpha
        // and the configured CD object; without it both keep their defaults.
        XDataCapitulateButton data = GetComponent<XDataCapitulateButton>();
        if (data != null)
        {
            enabled = data.enabled;
            
            mUnusedAlpha = data.unusedAlpha;
            mCapitulateBtnCDTime = data.CapitulateButtonCDTime;
        }
        Init();
    }

    void OnEnable()
    {
        CheckButtonState();

        if (isCD)
        {
            ShowCDTime();
        }
        else
        {
            // The system's CDTime is consulted only when no local countdown is known. Example:
            // CDTime 30 and a notice time of 50 give mEnterCDTime = 50 - (120 - 30) = -40, and at
            // Time.time 60 ShowCDTime computes 120 - (60 + 40) = 20 seconds left.
            if (mCDTime == 0) 
            {
                byte cdTime = TSingleton<CapitulateSystem>.GetInstance().CDTime;
                if (cdTime > 0)
                {
                    mEnterCDTime = TSingleton<CapitulateSystem>.GetInstance().GetServerNoticeTime - (CDTIME - cdTime);

                    isCD = true;
                }
            }
            // Also runs when no cooldown applies, so the CD overlay is hidden and the flags are
            // cleared.
            ShowCDTime();
        }
    }

    void OnDisable()
    {
        // Turns the remaining time back into a start time. Example: 50 s left at Time.time 100
        // stores 50 - 120 + 100 = 30; re-enabled at 110, this gives 120 - (110 - 30) = 40. The
        // step is skipped when mEnterCDTime is already nonzero.
        if (isCD && mEnterCDTime == 0) {
            mEnterCDTime = mCDTime - CDTIME + Time.time;
        }
    }

    void OnDestroy()
    {
        TSingleton<CapitulateSystem>.GetInstance().Dispose();
        RemoveListener();
    }

    private void Init()
    {
        isActived = false;
        isCD      = false;

        InitComponent();
        InitListener();
    }

    private void InitComponent()
    {
        Transform trans = transform;

        Transform giveUpTran = trans.Find("Icon_GiveUp");
        if (giveUpTran != null)
        {
            mWidget = giveUpTran.GetComponent<UIWidget>();
            // The icon starts at the unused alpha and becomes fully opaque only once
            // CheckButtonState sees the system active.
            mWidget.alpha = mUnusedAlpha;
        }

        // Label and Frame are looked up under the configured CD object; without one, the countdown
        // still runs but shows nothing.
        if(mCapitulateBtnCDTime != null)
        {
            Transform cdTran = mCapitulateBtnCDTime.transform;
            mCDLabel  = cdTran.Find("Label").GetComponent<UILabel>();
            mCDSprite = cdTran.Find("Frame").GetComponent<UISprite>();
        }
    }

    private void InitListener()
    {
        // The subscription lasts from Awake to OnDestroy, so notifications also arrive while the
        // object is disabled.
        TSingleton<UILogicManager>.GetInstance().AddEventListener(EUILogicEvent.PROPOSE_CAPITULATE_PANEL, OnNotifyActiveCapitulate);
    }

    private void RemoveListener()
    {
        TSingleton<UILogicManager>.GetInstance().RemoveEventListener(EUILogicEvent.PROPOSE_CAPITULATE_PANEL, OnNotifyActiveCapitulate);
    }

    #region

    /// <summary>
    /// 检查按钮状态
    /// </summary>
    private void CheckButtonState()
    {
        // Only raises the alpha; when the system is inactive the current alpha is left as is.
        isActived = TSingleton<CapitulateSystem>.GetInstance().isActived;
        if (isActived && mWidget != null)
        {
            mWidget.alpha = 1;
        }
    }
    #endregion

    #region 事件处理通知

    private void OnNotifyActiveCapitulate(object param)
    {
        CheckButtonState();
        if(mCDTime == 0)          // 如果CD计时为Zero，则取CD距服务器通知时的时间
        {
            byte cdTime = TSingleton<CapitulateSystem>.GetInstance().CDTime;
            if (cdTime > 0)
            {
                mEnterCDTime = TSingleton<CapitulateSystem>.GetInstance().GetServerNoticeTime - (CDTIME - cdTime);

                isCD = true;
            }
        }
        ShowCDTime();
    }

    #endregion

    #region 按钮事件

    void OnClick()
    {
        // A click while inactive or during a cooldown does nothing, which allows one proposal per
        // 120-second window.
        if (isActived && !isCD)
        {

            TSingleton<CapitulateSystem>.GetInstance().ReqProposeCapitulate();

            isCD = true;

            // Starting the count at the current Time.time makes the next ShowCDTime compute the
            // full 120 s.
            mEnterCDTime = Time.time;

            // The tip panel is looked up once, cached, and hidden on each proposal.
            if (mDetailTipPanel == null) {
                mDetailTipPanel = UIManager.Instance.GetPanelWithType<DetailInfoTipPanel>();
            }

            if (mDetailTipPanel != null) {
                mDetailTipPanel.Hide();
            }
        }
    }

    #endregion

    #region CD时间显示
    private void ShowCDTime()
    {
        if (isCD)
        {
            // Recomputed from the start time only when a cooldown is flagged; otherwise the stored
            // mCDTime is used, which is 0 after a finished count.
            mCDTime = CDTIME - (Time.time - mEnterCDTime);
        }

        if (mCDTime > 0)
        {
            if (mCapitulateBtnCDTime != null)
            {
                mCapitulateBtnCDTime.SetActive(true);
            }
            
            if (mCDSprite != null)
            {
                mCDSprite.fillAmount = mCDTime / CDTIME;
            }

            if (mCDLabel != null)
            {
                mCDLabel.text = ((int)mCDTime).ToString();
            }

            // Unity cannot start coroutines on an inactive object; stopping by name first keeps a
            // single countdown instead of stacking them.
            if (gameObject.activeSelf)
            {
                StopCoroutine("TimeCountDown");

                StartCoroutine("TimeCountDown");
            }

            isCD = true;
        }
        else
        {
            if (mCapitulateBtnCDTime != null)
            {
                mCapitulateBtnCDTime.SetActive(false);
            }

            isCD      = false;
            mCDTime = 0;
        }

    }

    IEnumerator TimeCountDown()
    {
        // Counts ticks of 0.1 s. When fillTime reaches 1, about every tenth tick, one whole second
        // is taken off mCDTime and the label is refreshed. The loop stops once mCDTime is 0 or
        // below.
        float fillTime = 0;
        while (mCDTime > 0)
        {
            yield return new WaitForSeconds(0.1f);
            fillTime += 0.1f;

            if (mCDSprite != null)
            {
                mCDSprite.fillAmount -= 0.00083333335f;     // 0.1 / CDTIME
            }

            if (fillTime >= 1)
            {
                mCDTime--;

                if (mCDLabel != null)
                {
                    mCDLabel.text = ((int)mCDTime).ToString();
                }

                fillTime = 0;
            }
        }

        // Ends the cooldown in the same way as the else branch of ShowCDTime.
        if (mCDTime <= 0)
        {
            if (mCapitulateBtnCDTime != null)
            {
                mCapitulateBtnCDTime.SetActive(false);
            }

            isCD      = false;
            mCDTime = 0;
        }
    }
    #endregion

    /// <summary>
    /// 转换时间显示
    /// </summary>
    public string ToTimeString(int time)
    {
        // With hours present, the minutes absorb them: 3725 gives hour 1, minute 2, second 5 and
        // prints "62:05", while 125 prints "02:05".
        int hour   = time / 3600;
        int minute = ((time - (hour * 3600))) / 60;
        int second = time - (hour * 3600) - (minute * 60);

        string s = string.Empty;
        if (hour > 0)
        {
            s = string.Format("{0}:{1}", hour * 60 + minute, second.ToString("D2"));
        }
        else
        {
            s = string.Format("{0}:{1}", minute.ToString("D2"), second.ToString("D2"));
        }
        return s;
    }
}
