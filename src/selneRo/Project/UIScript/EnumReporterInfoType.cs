using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Combat report keys the battle-end rewards read: the level reached, the gold, the honor
    /// change and the power left.
    /// </summary>
    public enum EnumReporterInfoType
    {
        COMBATEND_PLAYER_CONTROLID = (int)COMBAT_REPORTER_DATA_ENM.G_LEVEL,
        COMBATREPORTERINFO_COIN = (int)COMBAT_REPORTER_DATA_ENM.GOLD_GET,
        COMBATEND_PLAYER_HARMVALUME = (int)COMBAT_REPORTER_DATA_ENM.COMBAT_HORNO_CHANGE,
        COMBATREPORTERINFO_COST_POWER = (int)COMBAT_REPORTER_DATA_ENM.USER_POWER_CHANGE,
    }
}
