using UnityEngine;

/// <summary>
/// Inspector values of StoreItemCountDownDisplay, copied onto it in StoreItemCountDownDisplay.Awake when this component is present.
/// </summary>
public class XDataStoreItemCountDownDisplay : MonoBehaviour
{
    public UILabel lbRemainTime;
    public UILabel lbSpecialHeroRemainTime;
}
