using UnityEngine;

/// <summary>
/// Inspector values of Sel_Timer, copied onto it in Sel_Timer.Awake when this component is present.
/// </summary>
public class XDataSel_Timer : MonoBehaviour
{
    public UILabel lbTime;
    public UISprite filledSprite;
}
