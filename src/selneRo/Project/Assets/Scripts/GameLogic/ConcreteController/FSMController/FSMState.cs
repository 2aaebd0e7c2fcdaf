using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController
{
    /// <summary>
    /// The states an NPC's state machine is built with, each at the index of the same action
    /// status (as HeroCreator adds them); skill states follow Skill01 by skill index.
    /// </summary>
    public enum FSMState
    {
        Idle = (int)ActorActionStatus.AS_IDLE,
        Attack = (int)ActorActionStatus.AS_ATTACK,
        Skill01 = (int)ActorActionStatus.AS_SKLLL_BEGIN,
        Abnormal = (int)ActorActionStatus.AS_ABNORMAL,
        ExtraPerformence = (int)ActorActionStatus.AS_EXTRA_PERFORM,
        Dead = (int)ActorActionStatus.AS_DEAD,
    }
}
