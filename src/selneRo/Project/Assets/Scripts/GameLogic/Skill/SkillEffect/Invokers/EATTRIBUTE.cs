namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// The ability type a character has when its data gives none.
    /// </summary>
    public enum EATTRIBUTE
    {
        DATA_iDefultCopyID = 0,
    }
}
