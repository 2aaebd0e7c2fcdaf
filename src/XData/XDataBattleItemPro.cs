using UnityEngine;

/// <summary>
/// Inspector values of BattleItemPro, copied onto it in BattleItemPro.Awake when this component is present.
/// </summary>
public class XDataBattleItemPro : MonoBehaviour
{
    public UISprite itemIcon;
    public UISprite frameIcon;
    public int classType;
    public int subClassType;
    public UILabel num;
}
