using selneRo.GameLogic.UILogic;
using selneRo.DataManager;
using selneRo.GameLogic.Others.PowerSystem;

#if TOOL_BUILD

namespace selneRo.GameLogic.Store.BattleShop
{
    /// <summary>
    /// 道具价格，所有参数默认是-1。使用时需判断界面显示是哪些价格的道具
    /// </summary>
    public struct ItemPriceArg
    {
        public int GoldPrice;
        public int DiamondPrice;
        public int GodPowerPrice;
    }  
}
#endif
