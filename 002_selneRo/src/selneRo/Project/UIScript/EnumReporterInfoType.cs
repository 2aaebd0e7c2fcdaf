namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Keys of the combat report the battle-end rewards read: the level step, the gold, the
    /// honor and the power spent.
    /// </summary>
    public enum EnumReporterInfoType
    {
        COMBATREPORTERINFO_COIN = 1002,
        COMBATEND_PLAYER_CONTROLID = 1004,
        COMBATEND_PLAYER_HARMVALUME = 1010,
        COMBATREPORTERINFO_COST_POWER = 1011,
    }
}
