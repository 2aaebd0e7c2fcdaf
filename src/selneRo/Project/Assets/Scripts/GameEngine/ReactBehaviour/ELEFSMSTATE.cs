using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    /// <summary>
    /// State of a level-event actor's state machine.
    /// </summary>
    public static class ELEFSMSTATE
    {
        public const int ATTACKING = (int)ActorActionStatus.AS_ATTACK;
    }
}
