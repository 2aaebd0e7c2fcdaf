using Data;
using selneRo.GameLogic.UILogic;
using xGame.SendProtocol;
using xGame.UI.UILogic;
using selneRo.GameLogic.Store.StoreItem;
using selneRo.GameLogic.Others.BuffSystem;
using selneRo.DataManager;
using selneRo.GameLogic.Store.StoreTaskMgr;
using selneRo.GameLogic.Others.PowerSystem;
using selneRo.GameLogic.BattleContent;
using selneRo.GameLogic.GameHallLogic.FriendSystem;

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
