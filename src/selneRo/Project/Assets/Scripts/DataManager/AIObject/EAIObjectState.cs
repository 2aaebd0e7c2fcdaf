namespace selneRo.Project.Assets.Scripts.DataManager.AIObject
{
    /// <summary>
    /// State of an AI object that the server sends as a byte: 0 is active, so a default value reads
    /// as active; 1 finished; 2 the server gives the object the target it names.
    /// </summary>
    public enum EAIObjectState
    {
        EAIOS_ACTIVE = 0,
        EAIOS_FINISHED = 1,
        EAIOS_SUMMON = 2,
        /// <summary>
        /// The spellings the mini map uses.
        /// </summary>
        eAIObjectState_Idle = EAIOS_ACTIVE,
        eAIObjectState_Dead = EAIOS_FINISHED,
    }
}
