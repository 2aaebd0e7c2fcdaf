using UnityEngine;

/// <summary>
/// Inspector values of ServerListPanel, copied onto it in ServerListPanel.Awake when this component is present.
/// </summary>
public class XDataServerItem : MonoBehaviour
{
    public UILabel ServerName;
    public UITexture ServerIcon;
    public UILabel ServerState;
}
