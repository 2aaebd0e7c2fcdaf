#if TOOL_BUILD
namespace selneRo.GameLogic.Others.InscriptionSystem
{
    public struct FixedGemParam
    {
        public int ItemID;
        public int ItemCount;
    }
    /// <summary>
    /// 抛光项类型
    /// </summary>
    public enum PolishType
    {
        UserCoin    = 1,
        UserDiamond = 2,
        UserCrystal = 3,
        /// <summary>
        /// The spellings the polish panel uses.
        /// </summary>
        Coin = UserCoin,
        Diamond = UserDiamond,
    }
}
#endif
