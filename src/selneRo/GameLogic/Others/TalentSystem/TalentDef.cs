#if TOOL_BUILD

namespace selneRo.GameLogic.Others.TalentSystem
{
    public enum HeroTalentState
    {
        None = 0,               //什么也不是
        Selected = 1,          //显示在四大区域
        Actived = 2,            //已经生效
        CanActived = 3,         // 可以选择点击（有条件达成）
        CanNotActived = 4,      //尚不可以选择点击（尚未达成条件）
        FutureActived = 5,      //天赋未来的状态
        Locked          =   6,      //锁定状态，需要解锁
        /// <summary>
        /// The spellings the talent screens use.
        /// </summary>
        Unlocked = CanActived,
        CanActive = CanActived,
        NotActive = CanNotActived,
        Future = FutureActived,
        Deplete = Selected,
        KnownOver = Locked,
    }

    /// <summary>
    /// 重置天赋的消耗类型
    /// </summary>
    public enum ResetTalentCostType
    {
        GoldCoin    =   1,
        Diamond     =   2,
        Crystal     =   3,
        /// <summary>
        /// The spelling the talent panel uses.
        /// </summary>
        ChargeCredit = Diamond,
    }

    /// <summary>
    /// 天赋类型
    /// </summary>
    public enum TalentType
    {
        Default = 0,
        League  = 1,
        /// <summary>
        /// The spelling the talent info uses.
        /// </summary>
        Current = Default,
    }
}
#endif
