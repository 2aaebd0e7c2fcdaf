using UnityEngine;

/// <summary>
/// Inspector values of FriendsPanel, copied onto it in FriendsPanel.Awake when this component is present.
/// </summary>
public class XDataFriendsPanel : MonoBehaviour
{
    public Transform myFriendsPanel;
    public Transform addFriendsPanel;
    public Transform groupModePanel;
    public Transform nearFriendsPanel;
}
