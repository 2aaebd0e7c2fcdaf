using UnityEngine;

/// <summary>
/// Inspector values of BattleEndRewardItem, copied onto it in BattleEndRewardItem.Awake when this component is present.
/// </summary>
public class XDataBattleEndRewardItem : MonoBehaviour
{
    public UITexture Icon;
    public GameObject Light;
    public UILabel Num;
    public UILabel DoubleNum;
    public GameObject DoubleZeroObject;
    public GameObject DoubleNumObject;
}
