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
    }

    public enum ChargePriceType : int
    {
        RMB = 1,           //人民币
        Diamond = 2,      //钻石
        Gold = 3,            //金币   
    }

}
#endif
