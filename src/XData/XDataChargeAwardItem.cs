using UnityEngine;

/// <summary>
/// Inspector values of ChargeAwardItem, copied onto it in ChargeAwardItem.Awake when this component is present.
/// </summary>
public class XDataChargeAwardItem : MonoBehaviour
{
    public UILabel ChargeNum;
    public UILabel TalentStoneNum;
    public UITexture TexIcon;
}
