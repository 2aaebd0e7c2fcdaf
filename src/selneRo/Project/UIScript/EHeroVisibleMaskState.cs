namespace selneRo.Project.UIScript
{
    /// <summary>
    /// A hero's visibility mask with no hiding bit set.
    /// </summary>
    public enum EHeroVisibleMaskState
    {
        HIDE_NONE = 0,
    }
}
