namespace selneRo.Project.UIScript
{
    /// <summary>
    /// The states of a skill button's state machine: Normal is the normal-attack state the
    /// controller falls back to, and JoyStickMove the next one, while the skill is aimed with the
    /// joystick.
    /// </summary>
    public enum FsmState
    {
        Normal = (int)SkillButtonStatus.Send_NormalAttack,
        JoyStickMove,
    }
}
