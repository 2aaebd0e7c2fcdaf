using UnityEngine;

/// <summary>
/// Inspector values of CapitulateButton, copied onto it in CapitulateButton.Awake when this component is present.
/// </summary>
public class XDataCapitulateButton : MonoBehaviour
{
    public float unusedAlpha;
    public GameObject CapitulateButtonCDTime;
}
