namespace xGameData.TriggerEvent
{
    /// <summary>
    /// Definitions of the actor event triggers: the events a trigger listens for, the conditions
    /// it checks and the actions it takes.
    /// </summary>
    public class TriggerDefine
    {
        /// <summary>
        /// Events a trigger reacts to. The TE_* values each have their own condition check; the
        /// other names are the same events as the trigger and action code name them.
        /// </summary>
        public enum TriggerEvent
        {
            TE_DEAD = 1,
            TE_ENEMY_DEAD = 2,
            TE_ONDAMAGE = 3,
            TE_CAST_SKILL = 4,
            TE_BEFORE_DAMAGE = 5,
            TE_AFTER_DAMAGE = 6,
            TE_ONHEAL = 7,
            TE_ACTIONVALUECHANGE = 8,
            TE_MISS = 9,
            TE_HITTARGET = 10,
            TE_TRIGGER_TAG = 11,
            TE_ABNORAML = 12,
            TE_VISIBLE_CHANGE = 13,
            TE_DESTORY_AI = 14,
            TE_ACTOR_RESPAWN = 15,
            E_BEFORE_BE_HEALING = 16,
            E_START = 17,
            E_CAHNGE_TEAM = 18,

            TE_ACTOR_DEAD = TE_DEAD,
            E_DEAD = TE_DEAD,
            TE_AIMISSION_NOTIFYDEAD = TE_ENEMY_DEAD,
            E_CAHNGE_TEAM_DEAD = TE_ENEMY_DEAD,
            TE_ACTOR_HURT = TE_ONDAMAGE,
            E_TAKE_DAMAGE = TE_ONDAMAGE,
            TE_ACTOR_USESKILL_SUCCESS = TE_CAST_SKILL,
            E_CHARACTOR_INIT_FINISH = TE_CAST_SKILL,
            TE_ACTOR_USESKILL_SUCCESS_KEY = TE_BEFORE_DAMAGE,
            E_PRE_TAKE_DAMAGE = TE_BEFORE_DAMAGE,
            TE_ACTOR_USESKILL_END = TE_AFTER_DAMAGE,
            TE_ACTOR_HEALED = TE_ONHEAL,
            E_AFTER_RAISE_HEALED = TE_ONHEAL,
            TE_ACTOR_CHANGEACTION = TE_ACTIONVALUECHANGE,
            E_CHANGE_ACTION = TE_ACTIONVALUECHANGE,
            TE_ACTOR_MISS = TE_MISS,
            ELE_ACTOR_EVENT_ATK = TE_HITTARGET,
            E_REAL_DAMAGE = TE_HITTARGET,
            TE_ACTOR_CHECKTAG = TE_TRIGGER_TAG,
            ELE_ACTOR_EVENT_ADD_ABNORMAL = TE_ABNORAML,
            E_ADD_ABNORMAL = TE_ABNORAML,
            TE_ACTOR_VISIBLECHANGE = TE_VISIBLE_CHANGE,
            E_CHANGE_VISIBILITY = TE_VISIBLE_CHANGE,
            TE_AIOBJ_DESTORY = TE_DESTORY_AI,
            E_BE_SELECTED = TE_DESTORY_AI,
        }

        public enum TriggerActionType
        {
            TAT_PLAYFX = 1,
        }

        /// <summary>
        /// Who an action acts on: the trigger's own actor, or the attacker or defender of the event.
        /// </summary>
        public enum TriggerActionTargetType
        {
            My = 0,
            Attacker = 1,
            Defencer = 2,
        }

        public enum TriggerConditionCompareType
        {
            Equal = 0,
            NotEqual = 1,
            Geater = 2,
            GeaterOrEqual = 3,
            Less = 4,
            LessOrEqual = 5,
        }

        /// <summary>
        /// The value a condition compares with: a fixed value or one of the trigger actor's own.
        /// </summary>
        public enum TriggerConditionTargetType
        {
            TriggerValue = 0,
            MyselfMid = 1,
            MyselfTeamType = 2,
            MyselfType = 3,
            MyselfSpecialAttribute = 4,
            MyselfTagStackCount = 5,
            MyselfBuffStackCount = 6,
        }
    }
}
