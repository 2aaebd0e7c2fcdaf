namespace selneRo.Project.Assets.Scripts.DataManager.AIObject
{
    /// <summary>
    /// Only two states; 0 is active, so a default value reads as active.
    /// </summary>
    public enum EAIObjectState
    {
        EAIOS_ACTIVE = 0,
        EAIOS_FINISHED = 1,
        /// <summary>
        /// The spellings the mini map uses.
        /// </summary>
        eAIObjectState_Idle = EAIOS_ACTIVE,
        eAIObjectState_Dead = EAIOS_FINISHED,
    }
}
