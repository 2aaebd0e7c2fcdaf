using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Combat report counter keys: the coins a player gets in the match count toward the money
    /// counter.
    /// </summary>
    public enum ECombatStatisticsType
    {
        COMBAT_REWARD_COIN = (int)COMBAT_REPORTER_DATA_ENM.MAX_MONEY,
    }
}
