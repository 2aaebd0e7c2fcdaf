namespace selneRo.Project.Assets.Scripts.DataManager.AIObject
{
    /// <summary>
    /// Only two states; 0 is active, so a default value reads as active.
    /// </summary>
    public enum EAIObjectState
    {
        EAIOS_ACTIVE = 0,
        EAIOS_FINISHED = 1,
    }
}
