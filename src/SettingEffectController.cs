/*
 * Turns three option widgets into a single-choice effect quality picker. On Awake it copies the
 * three option objects and its enabled flag from an XDataSettingEffectController on the same
 * object. It then hooks a click handler on each option and caches that option's check mark widget.
 * A click, or an outside call to UpdateInfoShow, records the chosen quality. It then shows only
 * that option's mark by raising its alpha to 1 and dropping the others to HideMarkAlpha.
 */
using UnityEngine;

public class SettingEffectController : MonoBehaviour
{
    /// <summary>
    /// Alpha given to a hidden check mark. Every test compares with &lt;= or &gt;, so any mark at
    /// or below this value counts as hidden and is raised to 1 when its option is chosen.
    /// </summary>
    private const float HideMarkAlpha = 0.003921569f;

    /// <summary>
    /// Starts at the enum's default value and changes only through UpdateInfoShow; SettingPanel
    /// reads it back when saving.
    /// </summary>
    public xGameData.FX.FXData.FXBadd CurrentEffectQuality { get; private set; }

    private GameObject LowEffect;
    private GameObject GoodEffect;
    private GameObject PrefectEffect;

    private UIWidget wgtLow;
    private UIWidget wgtGood;
    private UIWidget wgtPrefect;

    void Awake()
    {
        // Option objects come only from this sibling component. Without it all three stay null and
        // _InitComponent hooks nothing.
        XDataSettingEffectController logic = gameObject.GetComponent<XDataSettingEffectController>();
        if (logic != null)
        {
            this.enabled = logic.enabled;

            LowEffect = logic.LowEffect;
            GoodEffect = logic.GoodEffect;
            PrefectEffect = logic.PrefectEffect;
        }

        _Init();
    }

    #region init
    void _Init()
    {
        _InitComponent();
    }

    void _InitComponent()
    {
        if (LowEffect != null)
        {
            UIEventListener.Get(LowEffect).onClick = _OnClickLowEffect;
            // The CheckButton/CheckMark path has to exist under each assigned option, since Find's
            // result is used without a null check.
            wgtLow = LowEffect.transform.Find("CheckButton/CheckMark").GetComponent<UIWidget>();
        }

        if (GoodEffect != null)
        {
            UIEventListener.Get(GoodEffect).onClick = _OnClickGoodEffect;
            wgtGood = GoodEffect.transform.Find("CheckButton/CheckMark").GetComponent<UIWidget>();
        }

        if (PrefectEffect != null)
        {
            UIEventListener.Get(PrefectEffect).onClick = _OnClickPrefectEffect;
            wgtPrefect = PrefectEffect.transform.Find("CheckButton/CheckMark").GetComponent<UIWidget>();
        }
    }
    #endregion

    void _OnClickLowEffect(GameObject go)
    {
        UpdateInfoShow(xGameData.FX.FXData.FXBadd.LOW);
    }
    void _OnClickGoodEffect(GameObject go)
    {
        UpdateInfoShow(xGameData.FX.FXData.FXBadd.GOOD);
    }
    void _OnClickPrefectEffect(GameObject go)
    {
        UpdateInfoShow(xGameData.FX.FXData.FXBadd.PREFECT);
    }

    public void UpdateInfoShow(xGameData.FX.FXData.FXBadd effectQuality)
    {
        // Only a change from the stored quality restyles the marks, so a repeated click or a call
        // with the current value does nothing.
        if (CurrentEffectQuality != effectQuality)
        {
            CurrentEffectQuality = effectQuality;
            _SetEffectQuality(effectQuality);
        }
    }

    void _SetEffectQuality(xGameData.FX.FXData.FXBadd level)
    {
        if (level == xGameData.FX.FXData.FXBadd.LOW)
        {
            // Each mark is written only when it is on the wrong side of the threshold, and options
            // whose widget was never found are skipped. A level outside the three handled values
            // changes no marks.
            if (wgtLow != null && wgtLow.alpha <= HideMarkAlpha)
            {
                wgtLow.alpha = 1.0f;
            }

            if (wgtGood != null && wgtGood.alpha > HideMarkAlpha)
            {
                wgtGood.alpha = HideMarkAlpha;
            }

            if (wgtPrefect != null && wgtPrefect.alpha > HideMarkAlpha)
            {
                wgtPrefect.alpha = HideMarkAlpha;
            }
        }
        else if (level == xGameData.FX.FXData.FXBadd.GOOD)
        {
            if (wgtLow != null && wgtLow.alpha > HideMarkAlpha)
            {
                wgtLow.alpha = HideMarkAlpha;
            }

            if (wgtGood != null && wgtGood.alpha <= HideMarkAlpha)
            {
                wgtGood.alpha = 1.0f;
            }

            if (wgtPrefect != null && wgtPrefect.alpha > HideMarkAlpha)
            {
                wgtPrefect.alpha = HideMarkAlpha;
            }
        }
        else if (level == xGameData.FX.FXData.FXBadd.PREFECT)
        {
            if (wgtLow != null && wgtLow.alpha > HideMarkAlpha)
            {
                wgtLow.alpha = HideMarkAlpha;
            }

            if (wgtGood != null && wgtGood.alpha > HideMarkAlpha)
            {
                wgtGood.alpha = HideMarkAlpha;
            }

            if (wgtPrefect != null && wgtPrefect.alpha <= HideMarkAlpha)
            {
                wgtPrefect.alpha = 1.0f;
            }
        }
    }
}
