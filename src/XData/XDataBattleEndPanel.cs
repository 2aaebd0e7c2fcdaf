using UnityEngine;

/// <summary>
/// Inspector values of BattleEndPanel, copied onto it in BattleEndPanel.Awake when this component is present.
/// </summary>
public class XDataBattleEndPanel : MonoBehaviour
{
    public Transform[] BattleEndItems;
    public GameObject ShareButton;
    public UILabel BattleTime;
    public GameObject reportButton;
}
