using UnityEngine;

/// <summary>
/// Inspector values of PlayerRankPanel, copied onto it in PlayerRankPanel.InitComponent when this component is present.
/// </summary>
public class XDataPlayerRankPanel : MonoBehaviour
{
    public GameObject[] rankItems;
}
