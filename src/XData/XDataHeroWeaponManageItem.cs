using UnityEngine;

/// <summary>
/// Inspector values of HeroWeaponManageItem, copied onto it in HeroWeaponManageItem.Awake when this component is present.
/// </summary>
public class XDataHeroWeaponManageItem : MonoBehaviour
{
    public UILabel weaponName;
    public Transform highLight;
    public Transform priceDisplay;
}
