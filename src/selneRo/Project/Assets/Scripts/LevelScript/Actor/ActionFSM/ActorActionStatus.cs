namespace selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM
{
    /// <summary>
    /// Values 6 to 30 form the skill range from AS_SKLLL_BEGIN to AS_SKILL_END; AS_MAX is one past
    /// AS_DEAD.
    /// </summary>
    public enum ActorActionStatus
    {
        AS_IDLE = 0,
        AS_WALK = 1,
        AS_ATTACK = 5,
        AS_SKLLL_BEGIN = 6,
        AS_SKILL_END = 30,
        AS_ABNORMAL = 31,
        AS_EXTRA_PERFORM = 32,
        AS_DEAD = 33,
        AS_MAX = 34,
        /// <summary>
        /// Other spellings: the skill states by number from AS_SKILL_1, and AS_NONE, which is past the last status.
        /// </summary>
        ACTION_ATTACK = AS_ATTACK,
        ACT_DEAD = AS_DEAD,
        AS_SKILL_1 = AS_SKLLL_BEGIN,
        AS_SKILL_3 = AS_SKLLL_BEGIN + 2,
        AS_SKILL_25 = AS_SKLLL_BEGIN + 24,
        AS_NONE = AS_MAX,
    }
}
