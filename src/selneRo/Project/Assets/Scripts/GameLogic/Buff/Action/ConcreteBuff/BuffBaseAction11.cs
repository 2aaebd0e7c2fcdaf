namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Buff of type EBEF_REPEL (11), the repel: this client has no effect of its own for the type, so
    /// the buff only lasts (DurationActorBuff).
    /// </summary>
    public class BuffBaseAction11 : DurationActorBuff
    {
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction11();
        }
    }
}
