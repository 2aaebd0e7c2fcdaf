using UnityEngine;

/// <summary>
/// Inspector values of MonthCardDescPanel, copied onto it in MonthCardDescPanel.Awake when this component is present.
/// </summary>
public class XDataMonthCardDescPanel : MonoBehaviour
{
    public UISprite sprMonthCardIcon;
    public UILabel lbMonthCardDesc;
}
