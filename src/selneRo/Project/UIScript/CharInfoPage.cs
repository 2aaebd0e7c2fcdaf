namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Pages of the profile screen; None shows none.
    /// </summary>
    public enum CharInfoPage
    {
        None,
        Data,
        Hero,
        Friends,
    }
}
