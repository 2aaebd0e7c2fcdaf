using UnityEngine;

/// <summary>
/// Inspector data component.
/// </summary>
public class XDataRoom_Search : MonoBehaviour
{
}
