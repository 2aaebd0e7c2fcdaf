using UnityEngine;

/// <summary>
/// Inspector values of StoreAvatarPanel, copied onto it in StoreAvatarPanel.Awake when this component is present.
/// </summary>
public class XDataStoreAvatarPanel : MonoBehaviour
{
    public Transform heroSkinView;
    public Transform heroWeaponView;
    public GameObject objDefaultWeaponItem;
    public Transform skinDepthMgr;
    public Transform weaponDepthMgr;
    public Transform priceDisplay;
    public GameObject objReturnButton;
    public GameObject objBuyButton_1;
    public GameObject objBuyButton_2;
    public float SoundRate;
}
