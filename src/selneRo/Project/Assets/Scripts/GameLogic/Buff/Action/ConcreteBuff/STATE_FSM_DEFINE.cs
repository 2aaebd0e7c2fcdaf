using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Action state of a custom performance.
    /// </summary>
    public enum STATE_FSM_DEFINE
    {
        ST_CUSTOM1 = (int)ActorActionStatus.AS_EXTRA_PERFORM,
    }
}
