using selneRo.RemoteScript;
using selneRo.GameLogic.Others.PowerSystem;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Store;

#if TOOL_BUILD
namespace selneRo.GameLogic.Others.TreasureSystem
{
    public enum CostType
    {
        Coin        = 1,//金币
        Diamond     = 2,//钻石
    }
    /// <summary>
    /// 抽奖类型
    /// </summary>
    public enum RaffleType
    {
        UnitSell    = 0,//单抽
        Wholesell   = 1,//十连抽    
    }
    public struct FreeTime
    {
        public int CoinTime;
        public int DiamondTime;
    }
}
#endif
