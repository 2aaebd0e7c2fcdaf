using UnityEngine;

/// <summary>
/// Inspector values of AdjustScreenSize_SHP, copied onto it in AdjustScreenSize_SHP.Awake when this component is present.
/// </summary>
public class XDataAdjustScreenSize_SHP : MonoBehaviour
{
    public UISprite sprLeftBg;
    public Transform heroTextureTrans;
    public Transform partnerInfoTrans;
}
