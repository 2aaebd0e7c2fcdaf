using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Action states a move controller compares with: states below CST_BirthState (idle and
    /// walking) let it play the idle clip.
    /// </summary>
    public enum CharactorStateType
    {
        CST_Idle = (int)ActorActionStatus.AS_IDLE,
        CST_BirthState = (int)ActorActionStatus.AS_ATTACK,
    }
}
