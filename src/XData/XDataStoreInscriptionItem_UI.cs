using UnityEngine;

/// <summary>
/// Inspector values of StoreInscriptionItem_UI, copied onto it in StoreInscriptionItem_UI.Awake when this component is present.
/// </summary>
public class XDataStoreInscriptionItem_UI : MonoBehaviour
{
    public UITexture InscriptionTexture;
    public UITexture IconFrame;
    public UILabel InscriptionName;
    public UILabel InscriptionDesc;
    public UITexture ItemBg;
    public Transform priceDisplay;
    public GameObject objDiscountTag;
    public GameObject objNewTag;
    public GameObject objTimeTag;
    public Animation moveInAnim;
}
