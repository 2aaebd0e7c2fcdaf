using UnityEngine;

/// <summary>
/// Inspector values of NearFriendsPanel, copied onto it in NearFriendsPanel.Awake when this component is present.
/// </summary>
public class XDataNearFriendsPanel : MonoBehaviour
{
    public GameObject nearFriendsItemPrefab;
}
