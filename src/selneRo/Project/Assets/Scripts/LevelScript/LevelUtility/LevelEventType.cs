namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Level events the test panels raise by type.
    /// </summary>
    public enum LevelEventType
    {
        LEVEVT_ACTIVEACTOR,
        LEVEVT_FOCUSCAMERA,
    }
}
