/*
 * Aliases level events under the names the battle screens use; each constant equals its
 * LevelEventDefine member, so an event raised under either name is the same value.
 */
namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// The level events under the names the battle screens listen with.
    /// </summary>
    public static class BattleEvent
    {
        /// <summary>
        /// Constants of the enum type itself, so they go straight into event calls with no cast.
        /// </summary>
        public const LevelEventDefine LEVEL_EVENT_ACTIVE_ACTOR = LevelEventDefine.ELE_ACTIVE_ACTOR_CHANGED;
        public const LevelEventDefine ACTOR_EVENT_USE_SKILL_SUCCESS = LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS;
        public const LevelEventDefine LEVEL_EVENT_ACTOR_RESPAWN = LevelEventDefine.ELE_ACOTR_RESPAWN;
        public const LevelEventDefine LEVEL_EVENT_ACTOR_SPAWN = LevelEventDefine.ELE_ACTOR_SPAWN;
        public const LevelEventDefine LEVEL_EVENT_ACTOR_DEAD = LevelEventDefine.ELE_ACTOR_DEAD;
        public const LevelEventDefine LEVEL_EVENT_COMBAT_NOTIFY_MESSAGE = LevelEventDefine.ELE_COMBAT_NOTIFY_MESSAGE;
        public const LevelEventDefine LEVEL_EVENT_CANNOT_PICK_ITEM = LevelEventDefine.ELE_CAN_NOT_PICK_ITEM;
    }
}
