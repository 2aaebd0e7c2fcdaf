using UnityEngine;

/// <summary>
/// Inspector values of BroadcastPanel, copied onto it in BroadcastPanel.Awake when this component is present.
/// </summary>
public class XDataBroadcastPanel : MonoBehaviour
{
    public Animation mainAnimation;
    public UILabel lbMsg;
}
