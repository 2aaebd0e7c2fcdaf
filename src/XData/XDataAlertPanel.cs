using UnityEngine;

/// <summary>
/// Inspector values of AlertPanel, copied onto it in AlertPanel.Awake when this component is present.
/// </summary>
public class XDataAlertPanel : MonoBehaviour
{
    public UISprite sprite;
    public float _startAlertRate;
    public float _endAlertRate;
}
