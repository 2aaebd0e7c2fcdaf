namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    /// <summary>
    /// Operation a skill-end message reports.
    /// </summary>
    public enum COMABT_OPERAOTE
    {
        END_OPERATE = 1,
    }
}
