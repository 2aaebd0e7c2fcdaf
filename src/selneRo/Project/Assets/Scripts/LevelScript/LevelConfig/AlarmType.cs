namespace selneRo.Project.Assets.Scripts.LevelScript.LevelConfig
{
    /// <summary>
    /// A mini-map warning the server sends: the values are those of BattleAlarmType.
    /// </summary>
    public enum AlarmType
    {
        Attack = (int)BattleAlarmType.Attack,
        Defend = (int)BattleAlarmType.Defend,
    }
}
