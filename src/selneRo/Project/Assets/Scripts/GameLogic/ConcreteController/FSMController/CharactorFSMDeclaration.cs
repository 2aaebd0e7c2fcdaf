using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController
{
    /// <summary>
    /// Names of the character state machine's states.
    /// </summary>
    public static class CharactorFSMDeclaration
    {
        /// <summary>
        /// Each is the action status of the same state.
        /// </summary>
        public enum stateDefine
        {
            IDLE = (int)ActorActionStatus.AS_IDLE,
            ATTACK = (int)ActorActionStatus.AS_ATTACK,
            ABNORMAL = (int)ActorActionStatus.AS_ABNORMAL,
            DIE = (int)ActorActionStatus.AS_DEAD,
        }
    }
}
