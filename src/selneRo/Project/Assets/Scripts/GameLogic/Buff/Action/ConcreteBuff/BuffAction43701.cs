namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Buff of type EBEF_CANONBALL (43701), the cannonball: this client has no effect of its own for the type, so
    /// the buff only lasts (DurationActorBuff).
    /// </summary>
    public class BuffAction43701 : DurationActorBuff
    {
        public override DynamicActorBuff Clone()
        {
            return new BuffAction43701();
        }
    }
}
