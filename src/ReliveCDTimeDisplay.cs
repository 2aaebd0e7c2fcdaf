/*
 * Shows the main hero's revive countdown in an NGUI widget: whole seconds, a tenths digit, a
 * radial fill and the diamond cost of reviving at once. Awake copies widget references from a
 * sibling XDataReliveCDTimeDisplay. Start hides the widget and subscribes to level combat events.
 * On combat start the component finds the main hero and listens to its ReliveCD and Alive values.
 * Each ReliveCD change refreshes the labels and the cost, while two coroutines animate the tenths
 * digit and the fill between those changes; revival or battle end hides the widget.
 */
using System;
using System.Collections;
using UnityEngine;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.Utility;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;

public class ReliveCDTimeDisplay : MonoBehaviour
{
    public UILabel Label_CDTime;

    public UILabel Label_Millisecond;

    public UISprite ReliveCD;

    private DynamicCharactor m_CurActor;

    private bool _bInit;

    private bool _bStart;

    private int _iMaxReliveTime;

    private int _iCurReliveTime;

    private bool _bBattleEnd;

    /// <summary>
    /// Local position the widget is moved to when it is first initialised.
    /// </summary>
    private Vector3 StartPosition = new Vector3(19f, 84f, 0f);

    /// <summary>
    /// Tenths digit shown after the seconds; it is reset to 9 on every whole-second update and
    /// counted down by _ShowMilliSecond.
    /// </summary>
    private int _millisecond = 9;

    public UISprite DiamondIcon;

    public UILabel DiamondNum;
    public UILabel DiamondDesc;

    private void Start()
    {
        // Guards against initialising twice, which would add the combat listeners a second time.
        if (!_bInit)
        {
            _Init();
        }
    }

    private void _Init()
    {
        _InitComponent();
        _InitListener();
        _bInit = true;
    }

    private void _InitComponent()
    {
        base.transform.localPosition = StartPosition;
        // Stays hidden until the hero's revive countdown first reports a value.
        base.gameObject.SetActive(false);
        if (DiamondIcon != null)
        {
            UIEventListener.Get(DiamondIcon.gameObject).onClick = OnClickRelive;
        }
    }

    private void _InitListener()
    {
        LevelEventManager.GetInstance().AddEventListener("level_event_combat_end", _OnBattleEnd);
        LevelEventManager.GetInstance().AddEventListener("level_event_combat_start", _OnCombatStart);
    }

    private void _RemoveListener()
    {
        LevelEventManager.GetInstance().RemoveEventListener("level_event_combat_end", _OnBattleEnd);
        if (m_CurActor != null)
        {
            m_CurActor.ReliveCD.RemoveListener(_ShowReliveCDTime);
            m_CurActor.Alive.RemoveListener(_HeroAlive);
        }
    }

    /// <summary>
    /// Setting any of these three properties refreshes both labels through _UpdateDisplay.
    /// </summary>
    private int MaxReliveTime
    {
        get
        {
            return _iMaxReliveTime;
        }
        set
        {
            _iMaxReliveTime = value;
            _UpdateDisplay();
        }
    }

    private int CurReliveTime
    {
        get
        {
            return _iCurReliveTime;
        }
        set
        {
            _iCurReliveTime = value;
            _UpdateDisplay();
        }
    }

    private int Millisecond
    {
        get
        {
            return _millisecond;
        }
        set
        {
            _millisecond = value;
            _UpdateDisplay();
        }
    }

    private void _OnBattleEnd(object sender, EventArgs param)
    {
        _bBattleEnd = true;
        if (base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(false);
        }
    }

    private void _OnCombatStart(object raiser, EventArgs e)
    {
        // Unsubscribes on the first combat start, so the hero is looked up and its listeners are
        // attached only once.
        LevelEventManager.GetInstance().RemoveEventListener("level_event_combat_start", _OnCombatStart);
        m_CurActor = DynamicCharactorMgr.GetInstance().FindCharactor(LevelInfoManager.GetInstance().GetMainHeroMasterID());
        if (m_CurActor != null)
        {
            m_CurActor.ReliveCD.AddListener(_ShowReliveCDTime);
            m_CurActor.Alive.AddListener(_HeroAlive);
        }
    }

    private void _ShowReliveCDTime(int iCur, int iLast)
    {
        // Ignores updates while the found hero is valid and already reviving; a missing or invalid
        // hero passes through.
        if (!_CheckDeadState())
        {
            return;
        }
        if (!_bBattleEnd)
        {
            if (!base.gameObject.activeSelf)
            {
                base.gameObject.SetActive(true);
            }
            if (iCur >= 0)
            {
                // The first positive countdown value starts the session: it becomes the maximum
                // used by the fill, and both animation coroutines start. A value of 0 before that
                // only shows the widget.
                if (iCur > 0 && !_bStart)
                {
                    MaxReliveTime = iCur;
                    CurReliveTime = iCur;
                    StartCoroutine(_ShowMilliSecond());
                    StartCoroutine(_ShowReliveCD(MaxReliveTime));
                    _bStart = true;
                }
                if (_bStart)
                {
                    CurReliveTime = iCur;
                    // Each whole-second tick restarts the tenths digit at 9, so it counts from .9
                    // down to .0 within that second.
                    Millisecond = 9;
                    if (DiamondIcon != null)
                    {
                        // The cost depends on the remaining seconds; the diamond widgets turn gray
                        // when the user's charCredit is below it.
                        int reliveCost = TSingleton<CombatReporterDataManager>.GetInstance().Battle_Relive_Consume(CurReliveTime);
                        DiamondNum.text = string.Empty + reliveCost;
                        if (TSingleton<UserData>.GetInstance().charCredit >= reliveCost)
                        {
                            DiamondNum.mGray = false;
                            DiamondIcon.mGray = false;
                            DiamondDesc.mGray = false;
                        }
                        else
                        {
                            DiamondNum.mGray = true;
                            DiamondIcon.mGray = true;
                            DiamondDesc.mGray = true;
                        }
                    }
                }
            }
        }
    }

    private bool _CheckDeadState()
    {
        if (!CharactorHelper.IsValid(m_CurActor))
        {
            return true;
        }
        return !m_CurActor.IsReliving;
    }

    private void _HeroAlive(bool bCur, bool bLast)
    {
        // Only a change to alive matters; clearing _bStart lets the next death start a fresh
        // countdown with a new maximum.
        if (bCur)
        {
            base.gameObject.SetActive(false);
            _bStart = false;
        }
    }

    private void _UpdateDisplay()
    {
        if (Label_CDTime != null)
        {
            Label_CDTime.text = $"{CurReliveTime}";
        }
        if (Label_Millisecond != null)
        {
            Label_Millisecond.text = $".{Millisecond}";
        }
    }

    private IEnumerator _ShowMilliSecond()
    {
        // Steps the tenths digit every 0.1 s, clamped at 0, and stops once both the seconds and
        // the tenths reach 0.
        while (CurReliveTime >= 0)
        {
            yield return new WaitForSeconds(0.1f);
            Millisecond--;
            if (Millisecond < 0)
            {
                Millisecond = 0;
            }
            if (CurReliveTime == 0 && Millisecond == 0)
            {
                break;
            }
        }
    }

    private IEnumerator _ShowReliveCD(float value)
    {
        float _f = 1f;
        while (CurReliveTime >= 0)
        {
            // The fill may never exceed (remaining+1)/max. With max 5 and 3 seconds left the cap
            // is 0.8, so a higher fill snaps down to it. Otherwise the fill drains by
            // deltaTime/value, which is 1/max of the bar per second.
            float fillTarget = (float)(CurReliveTime + 1) * 1f / (float)MaxReliveTime;
            if (_f > fillTarget)
            {
                _f = fillTarget;
            }
            else
            {
                _f -= Time.deltaTime / value;
            }
            // Waits about one frame's duration before writing the fill.
            yield return new WaitForSeconds(Time.deltaTime);
            if (ReliveCD != null)
            {
                ReliveCD.fillAmount = _f;
            }
            if (CurReliveTime > 0 && _f == 0f)
            {
                _f = CurReliveTime;
            }
        }
    }

    private void OnClickRelive(GameObject go)
    {
        // Clicking the diamond icon asks the charge system to buy an immediate revive.
        TSingleton<ChargeSystem>.GetInstance().RequestBuyRelive();
    }

    private void Awake()
    {
        // When a sibling XDataReliveCDTimeDisplay is attached, its enabled state and widget
        // references replace the values set on this component.
        XDataReliveCDTimeDisplay component = base.GetComponent<XDataReliveCDTimeDisplay>();
        if (component != null)
        {
            base.enabled = component.enabled;
            Label_CDTime = component.Label_CDTime;
            Label_Millisecond = component.Label_Millisecond;
            ReliveCD = component.ReliveCD;
            DiamondIcon = component.DiamondIcon;
            DiamondNum = component.DiamondNum;
            DiamondDesc = component.DiamondDesc;
        }
    }
}
