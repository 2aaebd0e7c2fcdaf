using UnityEngine;

/// <summary>
/// Inspector values of SelectHeroAvatarPanel, copied onto it in SelectHeroAvatarPanel.Awake when this component is present.
/// </summary>
public class XDataSelectHeroAvatarPanel : MonoBehaviour
{
    public Transform heroSkinView;
    public Transform heroWeaponView;
    public GameObject objDefaultWeaponItem;
    public Transform skinDepthMgr;
    public Transform weaponDepthMgr;
}
