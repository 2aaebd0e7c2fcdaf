namespace xGameUtility
{
    /// <summary>
    /// What a state's Update returns: keep running, or done.
    /// </summary>
    public enum FsmReturn
    {
        Continue = 0,
        Succeed = 1,
    }
}
