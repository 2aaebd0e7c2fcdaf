using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Action status up to which a character has only entered its state machine (idle or
    /// walking).
    /// </summary>
    public enum ControllerState
    {
        Entered = (int)ActorActionStatus.AS_WALK,
    }
}
