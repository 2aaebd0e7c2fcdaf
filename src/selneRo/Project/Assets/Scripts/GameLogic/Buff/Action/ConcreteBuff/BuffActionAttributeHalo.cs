namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Buff of type EBEF_ATTRIBUTE_HALO (56), the attribute halo: this client has no effect of its own for the type, so
    /// the buff only lasts (DurationActorBuff).
    /// </summary>
    public class BuffActionAttributeHalo : DurationActorBuff
    {
        public override DynamicActorBuff Clone()
        {
            return new BuffActionAttributeHalo();
        }
    }
}
