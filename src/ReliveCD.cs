using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

/// <summary>
/// Revive countdown of the player's main hero: passes each countdown value in whole seconds to
/// OnReliveCD and shows it on the UILabel of this object, and raises OnHeroAlive when the hero
/// is alive again. After ShowMillisecond the label also shows tenths, counting down from .9 within
/// each second.
/// </summary>
public class ReliveCD : MonoBehaviour
{
    public event Action<int> OnReliveCD;

    public event Action OnHeroAlive;

    private DynamicCharactor m_Hero;

    private UILabel m_Label;

    private bool m_bMillisecond;

    private int m_iSeconds;

    private float m_fSecondElapsed;

    // On Awake: the death panel that holds it (DeathFreeEquip) hides itself on its Start and shows on this countdown.
    private void Awake()
    {
        m_Label = GetComponent<UILabel>();
        LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_START, _OnCombatStart);
        _Bind();
    }

    private void OnDestroy()
    {
        LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_START, _OnCombatStart);
        if (m_Hero != null)
        {
            m_Hero.ReliveCD.RemoveListener(_OnReliveCD);
            m_Hero.Alive.RemoveListener(_OnAlive);
            m_Hero = null;
        }
    }

    /// <summary>
    /// Shows tenths of a second after the whole seconds until the hero is alive again.
    /// </summary>
    public void ShowMillisecond()
    {
        m_bMillisecond = true;
        _Show();
    }

    private void _OnCombatStart(object raiser, EventArgs e)
    {
        _Bind();
    }

    private void _Bind()
    {
        if (m_Hero != null)
            return;
        m_Hero = DynamicCharactorMgr.GetInstance().FindCharactor(LevelInfoManager.GetInstance().GetMainHeroMasterID());
        if (m_Hero != null)
        {
            m_Hero.ReliveCD.AddListener(_OnReliveCD);
            m_Hero.Alive.AddListener(_OnAlive);
        }
    }

    private void _OnReliveCD(int iCur, int iLast)
    {
        m_iSeconds = iCur;
        m_fSecondElapsed = 0f;
        _Show();
        if (OnReliveCD != null)
            OnReliveCD(iCur);
    }

    private void _OnAlive(bool bCur, bool bLast)
    {
        if (!bCur)
            return;
        m_bMillisecond = false;
        if (OnHeroAlive != null)
            OnHeroAlive();
    }

    private void Update()
    {
        if (!m_bMillisecond)
            return;
        m_fSecondElapsed += Time.deltaTime;
        _Show();
    }

    private void _Show()
    {
        if (m_Label == null)
            return;
        if (!m_bMillisecond)
        {
            m_Label.text = m_iSeconds.ToString();
            return;
        }
        int tenths = Mathf.Clamp(9 - (int)(m_fSecondElapsed * 10f), 0, 9);
        m_Label.text = m_iSeconds + "." + tenths;
    }
}
