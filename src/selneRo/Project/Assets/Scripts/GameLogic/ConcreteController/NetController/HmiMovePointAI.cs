using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.NetController
{
    /// <summary>
    /// States of a moving object.
    /// </summary>
    public static class HmiMovePointAI
    {
        /// <summary>
        /// Action statuses: the attack.
        /// </summary>
        public enum GAME_OBJ_STATE
        {
            GOBJS_ATTACK = (int)ActorActionStatus.AS_ATTACK,
        }
    }
}
