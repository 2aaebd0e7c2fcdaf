using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control).
    /// ACTORSTATE_ABNORMAL_HIT and ACTORSTATE_ABNORMAL_HIT_FLY are action states: the abnormal
    /// status. The other names have no such flag and get ids below that range, so reading them
    /// fails and setting them does nothing.
    /// </summary>
    public static class EActorState
    {
        public const int ACS_ATTACK_AVAILABLE = 3003;
        public const int ACS_INVIN = 1;
        public const int EAS_AWAKE = 2;
        public const int ACTORSTATE_ABNORMAL_HIT = (int)ActorActionStatus.AS_ABNORMAL;
        public const int ACTORSTATE_ABNORMAL_HIT_FLY = (int)ActorActionStatus.AS_ABNORMAL;
    }
}
