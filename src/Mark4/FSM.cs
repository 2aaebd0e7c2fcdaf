using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace Mark4
{
    /// <summary>
    /// States of the move-attack rule's state machine.
    /// </summary>
    public static class FSM
    {
        /// <summary>
        /// Action statuses: the attack.
        /// </summary>
        public static class EStateType
        {
            public const int Attack = (int)ActorActionStatus.AS_ATTACK;
        }
    }
}
