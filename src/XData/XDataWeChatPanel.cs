using UnityEngine;

/// <summary>
/// Inspector values of WeChatPanel, copied onto it in WeChatPanel.Awake when this component is present.
/// </summary>
public class XDataWeChatPanel : MonoBehaviour
{
    public GameObject OVcamera;
}
