using selneRo.GameLogic.UILogic;

#if TOOL_BUILD

namespace selneRo.GameLogic.Store.StoreHeroLevelMgr
{
    public enum StoreMoneyType
    {
        /// <summary>
        /// 商店货币类型 货币
        /// </summary>
        StoreMoney_Money=1,
        /// <summary>
        /// 商店货币类型 英雄之石
        /// </summary>
        StoreMoney_HeroStone,
    }

}
#endif
