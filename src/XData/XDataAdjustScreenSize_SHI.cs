using UnityEngine;

/// <summary>
/// Inspector values of PlayerRankPanel, copied onto it in PlayerRankPanel.Awake when this component is present.
/// </summary>
public class XDataAdjustScreenSize_SHI : MonoBehaviour
{
    public Transform scaleRoot;
}
