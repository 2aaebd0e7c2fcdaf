namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Identifies a panel kind (set by the local battle panel).
    /// </summary>
    public enum ENUIPanel
    {
        EPanel_LocalPlayPanel,
    }
}
