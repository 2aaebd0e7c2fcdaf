using UnityEngine;

/// <summary>
/// Inspector values of TipsDisplay, copied onto it in TipsDisplay.Awake when this component is present.
/// </summary>
public class XDataTipsDisplay : MonoBehaviour
{
    public UILabel lbContent;
}
