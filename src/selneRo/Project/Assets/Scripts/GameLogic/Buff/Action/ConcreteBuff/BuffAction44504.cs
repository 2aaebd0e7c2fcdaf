namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Buff of type EBEF_ATTACKINTIMES (44504), the attack in times: this client has no effect of its own for the type, so
    /// the buff only lasts (DurationActorBuff).
    /// </summary>
    public class BuffAction44504 : DurationActorBuff
    {
        public override DynamicActorBuff Clone()
        {
            return new BuffAction44504();
        }
    }
}
