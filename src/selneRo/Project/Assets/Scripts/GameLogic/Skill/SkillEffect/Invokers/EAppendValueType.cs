namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// Whose attribute an attribute damage adds: the target's, the caster's, or the caster's
    /// added part.
    /// </summary>
    public enum EAppendValueType
    {
        ADD_ATTRIBUTE = 1,
        SELF_ATTRIBUTE,
        SELF_ADD_ATTRIBUTE,
    }
}
