using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController
{
    /// <summary>
    /// States of a near-network actor's state machine, as action statuses: START is idle,
    /// AI_BEHITED the abnormal status, the skill states the skill range and STAT_OVER the extra
    /// performance. BATTLE_LOADING is read as a state flag, which the actor does not carry.
    /// </summary>
    public static class GAMESTATE_NEARACTORFSM
    {
        public const int START = (int)ActorActionStatus.AS_IDLE;
        public const int AI_BEHITED = (int)ActorActionStatus.AS_ABNORMAL;
        public const int SKILL_START = (int)ActorActionStatus.AS_SKLLL_BEGIN;
        public const int SKILL_INVALID = (int)ActorActionStatus.AS_SKILL_END;
        public const int STAT_OVER = (int)ActorActionStatus.AS_EXTRA_PERFORM;
        public const int DEAD = (int)ActorActionStatus.AS_DEAD;
        public const int BATTLE_LOADING = 1;
    }
}
