using UnityEngine;

/// <summary>
/// Inspector values of HeroWeaponItem, copied onto it in HeroWeaponItem.Awake when this component is present.
/// </summary>
public class XDataHeroWeaponItem : MonoBehaviour
{
    public UITexture weaponIcon;
    public UILabel weaponName;
    public Transform highLight;
    public UICenterOnClick centerOnClick;
    public Transform priceDisplay;
}
