namespace selneRo.Project.Assets.Scripts.GameLogic.UILogic.BattleLogic
{
    /// <summary>
    /// Skill index of a hero's fourth skill.
    /// </summary>
    public enum HeroSkillContext
    {
        eSkill4 = 4,
    }
}
