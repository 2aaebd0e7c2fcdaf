using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController
{
    /// <summary>
    /// Action states: WAITTING is idle.
    /// </summary>
    public enum ActionState
    {
        WAITTING = (int)ActorActionStatus.AS_IDLE,
        AS_ATTACK = (int)ActorActionStatus.AS_ATTACK,
    }
}
