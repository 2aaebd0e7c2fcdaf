namespace selneRo.Project.UIScript
{
    /// <summary>
    /// States of a battle skill button; MaxNum bounds the state and skill indices accepted.
    /// </summary>
    public enum SkillButtonStatus
    {
        Send_NormalAttack,
        MaxNum,
    }
}
