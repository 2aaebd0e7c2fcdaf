using UnityEngine;

/// <summary>
/// Inspector values of ShopItemDrawLineCtrl, copied onto it in ShopItemDrawLineCtrl.Awake when this component is present.
/// </summary>
public class XDataShopItemDrawLineCtrl : MonoBehaviour
{
    public GameObject line0;
    public GameObject line1;
    public GameObject line2;
}
