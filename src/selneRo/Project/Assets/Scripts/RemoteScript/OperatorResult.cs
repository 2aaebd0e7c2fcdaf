namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Result code of the operator activity replies; 0 is success, any other value is an error code.
    /// </summary>
    enum OperatorResult
    {
        OR_Successed = 0,
    }
}
