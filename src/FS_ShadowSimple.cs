using UnityEngine;

/// <summary>
/// The blob shadow under a unit; shown while enabled.
/// </summary>
public class FS_ShadowSimple : MonoBehaviour
{
}
