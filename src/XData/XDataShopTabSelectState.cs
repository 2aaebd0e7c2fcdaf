using UnityEngine;

/// <summary>
/// Inspector values of ShopTabSelectState, copied onto it in ShopTabSelectState.Awake when this component is present.
/// </summary>
public class XDataShopTabSelectState : MonoBehaviour
{
    public Transform twnAlpha;
}
