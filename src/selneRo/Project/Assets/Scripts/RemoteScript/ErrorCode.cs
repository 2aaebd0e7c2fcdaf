namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Result code of the combat replies; 0 is success.
    /// </summary>
    enum ErrorCode
    {
        ERR_SUCCEED = 0,
    }
}
