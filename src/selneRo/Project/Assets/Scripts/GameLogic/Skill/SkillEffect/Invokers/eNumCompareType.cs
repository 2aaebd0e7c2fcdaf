namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// How a skill selection compares a value. The types up to Equal compare the raw value; the
    /// three after it compare the value as a percentage of its maximum (greater, equal, less).
    /// </summary>
    public enum eNumCompareType
    {
        LargeThan = 0,
        LessThan,
        Equal,
        NotGreaterOrEqual,
        NotEqual,
        NotLessOrEqual,
    }
}
