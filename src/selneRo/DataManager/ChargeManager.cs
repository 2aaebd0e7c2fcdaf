using UnityEngine;
using selneRo;

#if TOOL_BUILD
namespace selneRo.DataManager
{
    public enum ChargeType
    {
        /// <summary>
        /// 钻石
        /// </summary>
        Diamond = 1,

         /// <summary>
        /// 体力卡
        /// </summary>
        PowerCard = 2,

         /// <summary>
        /// 双倍卡
        /// </summary>
        DoubleAward = 3,

        WinDoubleCard   =   24,
        /// <summary>
        /// The spellings the charge screens use; the daily month card is the power card and the weekly one the win card.
        /// </summary>
        DIAMOND = Diamond,
        DOUBLEREWARDCARD = DoubleAward,
        ChargeType_Daily = PowerCard,
        ChargeType_Weekly = WinDoubleCard,
    }

    public enum ChargePriceType : int
    {
        RMB = 1,           //人民币
        Diamond = 2,      //钻石
        Gold = 3,            //金币   
        /// <summary>
        /// The spellings the charge screens use; silver is the gold coin.
        /// </summary>
        CHARGE_PRICE_TYPE_RMB = RMB,
        CHARGE_PRICE_TYPE_DIAMOND = Diamond,
        EChargePriceType_DiamondAmount = Diamond,
        CHARGE_PRICE_TYPE_GOLD = Gold,
        EChargePriceType_GoldAmount = Gold,
        CPT_SILVER = Gold,
    }

}
#endif
