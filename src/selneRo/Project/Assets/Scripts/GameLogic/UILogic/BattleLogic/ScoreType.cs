/*
 * Battle score columns indexed 0 to 3, with Max at 4 as their count, plus several alias spellings.
 */
#region


#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic
{
    public enum ScoreType
    {
        /// <summary>
        /// Default and KillHeroNum are both 0, so a zero value reads as the hero-kill column.
        /// </summary>
        Default = 0,
        KillHeroNum = 0,
        KillSoldierNum = 1,
        DeadTimes = 2,
        AssistNum = 3,
        Max = 4,
        /// <summary>
        /// The spellings the score views use.
        /// </summary>
        KILL_HERO = KillHeroNum,
        KILL_HERO_NUM = KillHeroNum,
        totalKill = KillHeroNum,
        KILL_SOLDIER = KillSoldierNum,
        KILL_SOLDIERE_NUM = KillSoldierNum,
        BE_KILLED = DeadTimes,
        DEAD_NUM = DeadTimes,
    }
}
