using UnityEngine;

/// <summary>
/// Inspector values of HeroWeaponManagePanel, copied onto it in HeroWeaponManagePanel.Awake when this component is present.
/// </summary>
public class XDataHeroWeaponManagePanel : MonoBehaviour
{
    public Transform heroWeaponView;
    public GameObject objDefaultWeaponItem;
    public GameObject objWeaponDescRoot;
}
