using UnityEngine;

/// <summary>
/// Inspector values of DeathFreeEquip, copied onto it in DeathFreeEquip.Start when this component is present.
/// </summary>
public class XDataDeathFreeEquip : MonoBehaviour
{
    public Transform acceptEquip;
    public Transform[] equipItems;
    public UILabel costMoney;
    public UISprite getTimer;
}
