using UnityEngine;

/// <summary>
/// Inspector values of StoreSkinItem, copied onto it in StoreSkinItem.Awake when this component is present.
/// </summary>
public class XDataStoreSkinItem : MonoBehaviour
{
    public UITexture heroSkinIcon;
    public UILabel heroSkinName;
    public Transform highLight;
    public UICenterOnClick centerOnClick;
    public Transform priceDisplay;
}
