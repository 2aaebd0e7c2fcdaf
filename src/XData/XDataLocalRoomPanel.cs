using UnityEngine;

/// <summary>
/// Inspector values of LocalRoomPanel, copied onto it in LocalRoomPanel.Awake when this component is present.
/// </summary>
public class XDataLocalRoomPanel : MonoBehaviour
{
    public Transform[] PlayItems;
    public GameObject ReadyBtn;
    public GameObject ReturnBtn;
}
