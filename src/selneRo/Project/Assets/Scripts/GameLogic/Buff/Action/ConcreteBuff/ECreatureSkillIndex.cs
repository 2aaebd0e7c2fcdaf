namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Skill indexes of a character; index 0 is the normal attack.
    /// </summary>
    public enum ECreatureSkillIndex
    {
        ECSI_Skill1 = 1,
        ECSI_Skill3 = 3,
    }
}
