using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController
{
    /// <summary>
    /// Action states compared with a state machine's current state; skill states follow
    /// ACTOR_FSMSTATE_SKILL1 by skill index.
    /// </summary>
    public static class ActorStateEnum
    {
        public const int ACTOR_FSMSTATE_IDLE = (int)ActorActionStatus.AS_IDLE;
        public const int ACTOR_FSMSTATE_ATTACK = (int)ActorActionStatus.AS_ATTACK;
        public const int ACTOR_FSMSTATE_ATTACK_SPECIAL = (int)ActorActionStatus.AS_ATTACK;
        public const int ACTOR_FSMSTATE_SKILL1 = (int)ActorActionStatus.AS_SKLLL_BEGIN;
    }
}
