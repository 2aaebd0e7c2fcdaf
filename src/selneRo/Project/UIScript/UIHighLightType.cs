namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Groups of highlights; a highlight added at run time is in Default.
    /// </summary>
    public enum UIHighLightType
    {
        Default,
        LeftMenuButton,
        HeroSkillInfo,
    }
}
