namespace selneRo.Project.UIScript
{
    /// <summary>
    /// The screen a hero description (HeroDescription) is used on.
    /// </summary>
    public enum UsePageDes
    {
        Select,
        Store,
        HeroManage,
    }
}
