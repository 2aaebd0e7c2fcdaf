using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// The range of walking action states, from the walk status up to the one before attack.
    /// </summary>
    public enum ActionStateType
    {
        Move_Begin = (int)ActorActionStatus.AS_WALK,
        Move_End = (int)ActorActionStatus.AS_ATTACK - 1,
    }
}
