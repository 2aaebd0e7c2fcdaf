using UnityEngine;

/// <summary>
/// Inspector values of InitFightCapacityScript, copied onto it in InitFightCapacityScript.Awake when this component is present.
/// </summary>
public class XDataInitFightCapacityScript : MonoBehaviour
{
    public UILabel TypeName;
    public UILabel WinRate;
    public UILabel WinTimes;
    public UILabel LoseTimes;
}
