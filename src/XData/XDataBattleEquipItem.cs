using UnityEngine;

/// <summary>
/// Inspector values of BattleEquipItem, copied onto it in BattleEquipItem.Awake when this component is present.
/// </summary>
public class XDataBattleEquipItem : MonoBehaviour
{
    public UISprite frame;
    public UISprite equipIcon;
}
