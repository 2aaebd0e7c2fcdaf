using UnityEngine;

/// <summary>
/// Inspector values of BattleShopBagSlot_UI, copied onto it in BattleShopBagSlot_UI.Awake when this component is present.
/// </summary>
public class XDataBattleShopBagSlot_UI : MonoBehaviour
{
    public int bagSlotIndex;
    public Transform selectHighLight;
}
