using UnityEngine;

/// <summary>
/// Inspector values of BattleItem, copied onto it in BattleItem.Awake when this component is present.
/// </summary>
public class XDataBattleItem : MonoBehaviour
{
    public UISprite itemIcon;
    public UILabel lbItemDescrip;
    public string ShowAnimationStr;
    public string HideAnimationStr;
    public UISpriteAnimation spriteAnimaion;
    public float ShakeRate;
    public float ShakeTime;
}
