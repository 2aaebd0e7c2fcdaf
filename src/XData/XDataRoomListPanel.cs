using UnityEngine;

/// <summary>
/// Inspector data component.
/// </summary>
public class XDataRoomListPanel : MonoBehaviour
{
}
