namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Buff of type EBEF_SWITCH_SKILL (60), the skill switch: this client has no effect of its own for the type, so
    /// the buff only lasts (DurationActorBuff).
    /// </summary>
    public class BuffActionSwitchSkill : DurationActorBuff
    {
        public override DynamicActorBuff Clone()
        {
            return new BuffActionSwitchSkill();
        }
    }
}
