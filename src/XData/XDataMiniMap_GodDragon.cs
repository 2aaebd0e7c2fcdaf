using UnityEngine;

/// <summary>
/// Inspector data component.
/// </summary>
public class XDataMiniMap_GodDragon : MonoBehaviour
{
}
