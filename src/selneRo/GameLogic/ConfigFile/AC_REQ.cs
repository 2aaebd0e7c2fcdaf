namespace selneRo.GameLogic.ConfigFile
{
    /// <summary>
    /// Sub-command of the activity channel that asks for the activity type configs newer than a
    /// version; it follows the task sub-commands.
    /// </summary>
    public enum AC_REQ
    {
        REQ_GET_ACTIVITY_TYPE_CONFIG = 5,
    }
}
