using UnityEngine;

/// <summary>
/// Inspector values of StoreDecorationItem_UI, copied onto it in StoreDecorationItem_UI.Awake when this component is present.
/// </summary>
public class XDataStoreDecorationItem_UI : MonoBehaviour
{
    public UILabel lbDecorationName;
    public UITexture texHeadFrame;
    public GameObject objEffectRoot;
    public GameObject objOwnedMark;
    public GameObject objDiscountTag;
    public GameObject objNewTag;
    public GameObject objTimeTag;
    public Animation moveInAnim;
    public Transform priceDisplay;
}
