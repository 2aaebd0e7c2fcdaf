using UnityEngine;

/// <summary>
/// Inspector values of ServerListPanel, copied onto it in ServerListPanel.Awake when this component is present.
/// </summary>
public class XDataServerListPanel : MonoBehaviour
{
    public GameObject ServerItemPrefab;
    public int[] SeverItemSpace;
}
