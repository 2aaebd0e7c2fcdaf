using UnityEngine;

/// <summary>
/// Inspector values of ReliveCDTimeDisplay, copied onto it in ReliveCDTimeDisplay.Awake when this component is present.
/// </summary>
public class XDataReliveCDTimeDisplay : MonoBehaviour
{
    public UILabel Label_CDTime;
    public UILabel Label_Millisecond;
    public UISprite ReliveCD;
    public UISprite DiamondIcon;
    public UILabel DiamondNum;
    public UILabel DiamondDesc;
}
