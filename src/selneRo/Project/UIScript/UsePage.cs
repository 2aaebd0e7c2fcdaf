namespace selneRo.Project.UIScript
{
    /// <summary>
    /// The screen a skin or weapon list (HeroAvatarView) is used on.
    /// </summary>
    public enum UsePage
    {
        Select,
        Store,
        Manage,
    }
}
