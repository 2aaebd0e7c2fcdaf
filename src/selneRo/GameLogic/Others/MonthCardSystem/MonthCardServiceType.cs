#if TOOL_BUILD

namespace selneRo.GameLogic.Others.MonthCardSystem
{
    /// <summary>
    /// 月卡服务类型
    /// </summary>
    public enum MonthCardServiceType
    {
        //体力值
        Power = 1,
        CombatAward = 2,
        WinCard = 3,
        /// <summary>
        /// The services of the daily and weekly cards.
        /// </summary>
        DAILY_SERVICE = Power,
        WEEKLY_SERVICE = WinCard,
    }
}
#endif
