using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace xGameEngine.Charactor
{
    /// <summary>
    /// Action state ids of an actor's state machine, as the controllers name them.
    /// </summary>
    public class ControllerActionDefines
    {
        public static class ControllerStates
        {
            // Standing, which is also where an attack ends.
            public const int eStateStand = (int)ActorActionStatus.AS_IDLE;
            public const int eStateAttackOver = (int)ActorActionStatus.AS_IDLE;
            public const int eStateAttackStart = (int)ActorActionStatus.AS_ATTACK;
        }
    }
}
