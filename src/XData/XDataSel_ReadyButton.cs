using UnityEngine;

/// <summary>
/// Inspector values of Sel_ReadyButton, copied onto it in Sel_ReadyButton.Awake when this component is present.
/// </summary>
public class XDataSel_ReadyButton : MonoBehaviour
{
    public UILabel lbReadyText;
    public GameObject objReadyButton;
    public GameObject objWaitText;
    public GameObject objReady_Effect;
}
