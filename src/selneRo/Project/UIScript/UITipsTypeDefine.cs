namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Kinds of fixed tips; each has its UI string.
    /// </summary>
    public enum UITipsTypeDefine
    {
        UIType1,
    }
}
