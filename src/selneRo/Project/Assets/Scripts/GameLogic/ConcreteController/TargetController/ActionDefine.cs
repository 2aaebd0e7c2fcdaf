using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController
{
    /// <summary>
    /// Action state a target controller requests and compares with.
    /// </summary>
    public static class ActionDefine
    {
        public const int FSM_ACTION_ATTACK = (int)ActorActionStatus.AS_ATTACK;
    }
}
