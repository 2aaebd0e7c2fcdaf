using UnityEngine;

/// <summary>
/// Inspector values of MiniMap_Tower, copied onto it in MiniMap_Tower.Awake when this component is present.
/// </summary>
public class XDataMiniMap_Tower : MonoBehaviour
{
    public UIWidget Frame;
}
