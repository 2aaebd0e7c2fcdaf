using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory.ConcreteCreator
{
    /// <summary>
    /// States a creator adds to a building's state machine; skill states follow
    /// BEHAVIOR_USINGSKILL by skill index.
    /// </summary>
    public enum EBEHAVIORSTATE
    {
        BEHAVIOR_IDLE = (int)ActorActionStatus.AS_IDLE,
        BEHAVIOR_ATTACK = (int)ActorActionStatus.AS_ATTACK,
        BEHAVIOR_USINGSKILL = (int)ActorActionStatus.AS_SKLLL_BEGIN,
        BEHAVIOR_EXTRAPERFORMENCE = (int)ActorActionStatus.AS_EXTRA_PERFORM,
        BEHAVIOR_DEAD = (int)ActorActionStatus.AS_DEAD,
    }
}
