using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// Action states of the hero attack state; EACT_UNKNOWN is past the last status.
    /// </summary>
    public enum EActorStatus
    {
        EACT_IDLE = (int)ActorActionStatus.AS_IDLE,
        EACT_MOVE = (int)ActorActionStatus.AS_WALK,
        EACT_ATTACK_D = (int)ActorActionStatus.AS_ATTACK,
        EACT_UNKNOWN = (int)ActorActionStatus.AS_MAX,
    }
}
