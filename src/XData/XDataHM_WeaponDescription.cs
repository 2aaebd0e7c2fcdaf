using UnityEngine;

/// <summary>
/// Inspector values of HM_WeaponDescription, copied onto it in HM_WeaponDescription.Awake when this component is present.
/// </summary>
public class XDataHM_WeaponDescription : MonoBehaviour
{
    public UILabel Desc;
    public Transform weaponAttrRoot;
    public Transform weaponMainAttr;
}
