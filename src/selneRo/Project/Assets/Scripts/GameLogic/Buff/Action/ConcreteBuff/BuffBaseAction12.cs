namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Buff of type EBEF_TREASUREBOX (12), the treasure box: this client has no effect of its own for the type, so
    /// the buff only lasts (DurationActorBuff).
    /// </summary>
    public class BuffBaseAction12 : DurationActorBuff
    {
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction12();
        }
    }
}
