using UnityEngine;
using selneRo.GameLogic.Others.MonthCardSystem;

/// <summary>
/// Inspector values of MonthCardServiceDisplay, copied onto it in MonthCardServiceDisplay.Awake when this component is present.
/// </summary>
public class XDataMonthCardServiceDisplay : MonoBehaviour
{
    public MonthCardServiceType serviceType;
    public UILabel lbRemainTime;
    public GameObject objClickReceiver;
    public GameObject objHideRoot;
}
