namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// Ids a guide sets on its heroes.
    /// </summary>
    public static class ActorStateMachine
    {
        /// <summary>
        /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002 turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden, 3024 switching target by itself, 3025 can be targeted, 3029 under control). Neither of these has such a flag, so their ids are below that range and setting them does nothing.
        /// </summary>
        public enum ActorState
        {
            AS_CANNOT_DAMAGE = 1,
            AS_UNSELECTTARGET = 2,
        }
    }
}
