using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Action states a move controller compares with: states below Patrol (idle and walking)
    /// let it play the idle clip.
    /// </summary>
    public enum EActorBaseState
    {
        Idle = (int)ActorActionStatus.AS_IDLE,
        Patrol = (int)ActorActionStatus.AS_ATTACK,
    }
}
