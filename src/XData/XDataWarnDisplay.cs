using UnityEngine;
using selneRo.GameLogic.Others;

/// <summary>
/// Inspector values of WarnDisplay, copied onto it in WarnDisplay.Awake when this component is present.
/// </summary>
public class XDataWarnDisplay : MonoBehaviour
{
    public GameObject RedPoint;
    public WarnPlaceType Type;
}
