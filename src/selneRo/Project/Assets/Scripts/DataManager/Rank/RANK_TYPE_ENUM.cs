/*
 * Rank sort keys grouped in hex blocks: the high byte picks the category and the low byte the
 * sub-kind.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Rank
{
    public enum RANK_TYPE_ENUM
    {
        RANK_BEGIN = 0,			// 排序类型起始值

        E_RANK_POWER = 0x100,	// 按战斗力排序
        
        E_RANK_LEAGUE_SCORE = 0x200,	// 按联赛积分

        E_RANK_BATTLE_TIMES = 0x300,    // 按比赛场数
        /// <summary>
        /// Implicit members count up from their block head, so TOTAL is 0x301 and League is 0x305.
        /// </summary>
        E_RANK_BATTLE_TIMES_TOTAL,
        E_RANK_BATTLE_TIMES_PVPMatch,
        E_RANK_BATTLE_TIMES_Challenge,
        E_RANK_BATTLE_TIMES_PVEMatch,
        E_RANK_BATTLE_TIMES_League,

        E_RANK_WIN_RATE = 0x400, // 按胜率排序   
        E_RANK_WIN_RATE_TOTAL,
        E_RANK_WIN_RATE_PVPMatch,
        E_RANK_WIN_RATE_Challenge,
        E_RANK_WIN_RATE_PVEMatch,
        E_RANK_WIN_RATE_League,

        E_RANK_WEALTH = 0x500,   // 按资产排序
        E_RANK_WEALTH_GOLD,
        E_RANK_WEALTH_FAME,
        E_RANK_WEALTH_CREDIT,

        /// <summary>
        /// 0x504 is one past E_RANK_WEALTH_CREDIT at 0x503.
        /// </summary>
        RANK_END = 0x504,
    }
}
