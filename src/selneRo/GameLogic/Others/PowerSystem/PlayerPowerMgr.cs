/*
 * Codes for why power changed and which currency buys power; neither enum names zero, so a default
 * value has no member.
 */
using selneRo.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.UILogic;
namespace selneRo.GameLogic.Others.PowerSystem
{
    /// <summary>
    /// 体力更新类型
    /// </summary>
    public enum UpdatePowerType
    {
        Donate          =   1,  //点赞赠送体力
        BattleCosume    =   2,  //战斗消耗体力
    }

    /// <summary>
    /// 购买体力花费的类型
    /// </summary>
    public enum BuyPowerCostType
    {
        coin        =   1,
        diamond     =   2
    }
}
