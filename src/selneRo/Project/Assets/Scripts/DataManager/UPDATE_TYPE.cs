namespace selneRo.Project.Assets.Scripts.DataManager
{
    /// <summary>
    /// The update the server announces at login: NEW_VERSION (1) means the client is the newest
    /// version; UPDATE_FORCE means the player must update before playing.
    /// </summary>
    public enum UPDATE_TYPE
    {
        NEW_VERSION = 1,
        UPDATE_FORCE = 2,
    }
}
