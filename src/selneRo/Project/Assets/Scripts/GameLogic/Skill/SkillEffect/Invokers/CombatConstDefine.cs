namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// Bounds of a critical roll, in ten-thousandths like the critical rates.
    /// </summary>
    public enum CombatConstDefine
    {
        CC_MIN_RAND = 1,
        CC_MAX_RAND = 10000,
    }
}
