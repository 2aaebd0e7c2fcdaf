using UnityEngine;

/// <summary>
/// Inspector values of StoreBuyManyConfirmPanel, copied onto it in StoreBuyManyConfirmPanel.Awake when this component is present.
/// </summary>
public class XDataStoreBuyManyConfirmPanel : MonoBehaviour
{
    public int minNum;
    public int maxNum;
    public UITexture IconTexture;
    public UITexture IconFrame;
    public UILabel StoreItemDesc;
    public UILabel ItemName;
    public UILabel Label_BuyNum;
}
