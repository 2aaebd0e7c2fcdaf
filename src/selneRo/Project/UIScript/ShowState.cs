namespace selneRo.Project.UIScript
{
    /// <summary>
    /// What a hero description shows: nothing, the hero text, its skill list or one skill.
    /// </summary>
    public enum ShowState
    {
        Default,
        ClearShow,
        ShowHeroDesc,
        ShowHeroSkillList,
        ShowSkillInfo,
    }
}
