namespace selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3003
    /// attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden, 3020 attack
    /// forbidden (a tower clears it before it attacks), 3022 turning (stuns clear it), 3024
    /// switching target by itself, 3025 can be targeted, 3027 acting (the FSM changes action only
    /// while it is set), 3029 under control).
    /// AS_RESPONE_MOVE is the moving flag. The other names have no such flag and get ids below
    /// that range, so reading them fails and setting them does nothing.
    /// </summary>
    public static class ActorStateDefine
    {
        public const int AS_RESPONE_MOVE = 3001;
        public const int AS_REVERSE = 1;

        /// <summary>
        /// State flag ids: turning, switching target by itself, can be targeted, attack forbidden.
        /// </summary>
        public enum ActorBaseState
        {
            ACTOR_STATE_CAN_TURN = 3022,
            ACTOR_STATE_CAN_CHANGE_CURRENT_TARGET_INITIATIVE = 3024,
            ACTOR_STATE_CAN_BE_ATTACKED = 3025,
            ACTOR_STATE_CAN_ATTACK_FORBID = 3020,
        }
    }
}
