using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Action state a taunt forces.
    /// </summary>
    public enum STATE_TYPEDEF
    {
        ATTACK = (int)ActorActionStatus.AS_ATTACK,
    }
}
