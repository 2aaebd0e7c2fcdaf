/*
 * Kinds of change to a character's battle info, with alternate names for the same values.
 */
namespace selneRo.GameLogic.Others.CharactorInfoSystem
{
    /// <summary>
    /// 角色战斗信息变更类型
    /// </summary>
    public enum CharBattleInfoType
    {
        CBattleInfoChanged_None             = 0,
        CBattleInfoChanged_CharID           = 1,
        CBattleInfoChanged_TotalTimes       = 2,
        CBattleInfoChanged_WinTimes         = 3,
        CBattleInfoChanged_KillHeroNum      = 4,
        CBattleInfoChanged_KillSoldierNum   = 5,
        CBattleInfoChanged_GameTime         = 6,
        /// <summary>
        /// The spellings the character info view uses.
        /// </summary>
        eType_TotalTime = CBattleInfoChanged_TotalTimes,
        /// <summary>
        /// Aliases share values, e.g. eType_WinTime is 3 like CBattleInfoChanged_WinTimes, so a
        /// switch can list only one of a pair and ToString may print either.
        /// </summary>
        eType_WinTime = CBattleInfoChanged_WinTimes,
        eType_KillHero = CBattleInfoChanged_KillHeroNum,
        eType_KillSoldier = CBattleInfoChanged_KillSoldierNum,
        eType_GameTime = CBattleInfoChanged_GameTime,
    }
}
