using UnityEngine;

/// <summary>
/// Inspector values of ModePanel1, copied onto it in ModePanel1.Awake when this component is present.
/// </summary>
public class XDataModePanel1 : MonoBehaviour
{
    public string EnterAnimation;
    public string ExitAnimation;
}
