using UnityEngine;

/// <summary>
/// Inspector data component.
/// </summary>
public class XDataGroupInvitePanel : MonoBehaviour
{
}
