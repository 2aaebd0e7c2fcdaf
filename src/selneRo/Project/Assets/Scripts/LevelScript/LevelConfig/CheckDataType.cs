namespace selneRo.Project.Assets.Scripts.LevelScript.LevelConfig
{
    /// <summary>
    /// What a data check asks the server to check: skill bullets.
    /// </summary>
    public enum CheckDataType
    {
        CDT_SKILL_BULLET = 1,
    }
}
