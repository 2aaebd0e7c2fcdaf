/*
 * Keeps a red-point GameObject in step with one warning flag held by the GainWarnManager
 * singleton. Awake reads the red point and the warning type from a sibling XDataWarnDisplay, then
 * subscribes one handler to the matching warning event. OnDestroy unsubscribes using the same
 * type, so the pair stays balanced only because CurrentType is written nowhere but Awake. Each
 * handler shows the red point when the new value is true and hides it when it is false.
 */
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.Others;

public class WarnDisplay : MonoBehaviour 
{
    /// <summary>
    /// Selects which GainWarnManager event is watched. A value outside the five handled cases
    /// subscribes to nothing, so the red point is never toggled.
    /// </summary>
    public WarnPlaceType CurrentType { get; private set; }

    private bool bInit = false;
    private GameObject objRedPoint;

    void Awake()
    {
        // Without the data component, the type keeps the enum's default value and the red point
        // stays null, so the handlers change nothing.
        XDataWarnDisplay dataWar = this.GetComponent<XDataWarnDisplay>();
        if (dataWar != null)
        {
            // Mirrors the data component's enabled state onto this component.
            this.enabled = dataWar.enabled;
            objRedPoint = dataWar.RedPoint;
            CurrentType = dataWar.Type;
        }
        // Runs even when the data component is missing, so a listener is still registered for
        // whatever type CurrentType holds.
        _Init();
    }

    void OnDestroy()
    {
        _RemoveListeners();
    }

    void _Init()
    {
        _InitListener();
        bInit = true;
    }

    void _InitListener()
    {
        switch (CurrentType)
        {
            case WarnPlaceType.Gem:
                TSingleton<GainWarnManager>.GetInstance().GemWarn.AddListener(_OnNotifyGemEquipWarnChanged);
                break;
            case WarnPlaceType.GemEquip:
                TSingleton<GainWarnManager>.GetInstance().GemEquipWarn.AddListener(_OnNotifyGemEquipWarnChanged);
                break;
            case WarnPlaceType.Talent:
                TSingleton<GainWarnManager>.GetInstance().TalentWarn.AddListener(_OnNotifyTalentWarnChanged);
                break;
            case WarnPlaceType.Store:
                TSingleton<GainWarnManager>.GetInstance().StoreWarn.AddListener(_OnNotifyStoreWarnChanged);
                break;
            case WarnPlaceType.StoreHero:
                TSingleton<GainWarnManager>.GetInstance().StoreHeroWarn.AddListener(_OnNotifyStoreHeroWarnChanged);
                break;
        }
    }

    void _RemoveListeners()
    {
        // Must pick the same event and handler that _InitListener registered, or the handler stays
        // attached to the singleton after this object is destroyed.
        switch (CurrentType)
        {
            case WarnPlaceType.Gem:
                TSingleton<GainWarnManager>.GetInstance().GemWarn.RemoveListener(_OnNotifyGemEquipWarnChanged);
                break;
            case WarnPlaceType.GemEquip:
                TSingleton<GainWarnManager>.GetInstance().GemEquipWarn.RemoveListener(_OnNotifyGemEquipWarnChanged);
                break;
            case WarnPlaceType.Talent:
                TSingleton<GainWarnManager>.GetInstance().TalentWarn.RemoveListener(_OnNotifyTalentWarnChanged);
                break;
            case WarnPlaceType.Store:
                TSingleton<GainWarnManager>.GetInstance().StoreWarn.RemoveListener(_OnNotifyStoreWarnChanged);
                break;
            case WarnPlaceType.StoreHero:
                TSingleton<GainWarnManager>.GetInstance().StoreHeroWarn.RemoveListener(_OnNotifyStoreHeroWarnChanged);
                break;
        }

    }

    void _OnNotifyGemWarnChanged(bool bCur, bool bLast)
    {
        if (objRedPoint != null)
        {
            objRedPoint.SetActive(bCur);
        }
    }

    /// <summary>
    /// Only bCur is used, so the red point follows the current value and bLast is ignored. A null
    /// red point is tolerated.
    /// </summary>
    void _OnNotifyGemEquipWarnChanged(bool bCur, bool bLast)
    {
        if (objRedPoint != null)
        {
            objRedPoint.SetActive(bCur);
        }
    }

    void _OnNotifyTalentWarnChanged(bool bCur, bool bLast)
    {
        if (objRedPoint != null)
        {
            objRedPoint.SetActive(bCur);
        }
    }
    void _OnNotifyStoreWarnChanged(bool bCur, bool bLast)
    {
        if (objRedPoint != null)
        {
            objRedPoint.SetActive(bCur);
        }
    }
    void _OnNotifyStoreHeroWarnChanged(bool bCur, bool bLast)
    {
        if (objRedPoint != null)
        {
            objRedPoint.SetActive(bCur);
        }
    }
}
