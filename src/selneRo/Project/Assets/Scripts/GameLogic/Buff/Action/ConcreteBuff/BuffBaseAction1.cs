namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Buff of type EBEF_AP_DAMAE (1): magic damage over time. BuffBaseAction2 already asks
    /// combat for magic damage from the creator on each cooldown tick, so this is that buff.
    /// </summary>
    class BuffBaseAction1 : BuffBaseAction2
    {
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction1();
        }
    }
}
