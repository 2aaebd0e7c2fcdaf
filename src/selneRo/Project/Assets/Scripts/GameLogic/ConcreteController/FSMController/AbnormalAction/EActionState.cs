using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// Action states of a character under an abnormal effect: standing is idle and being held
    /// is the abnormal state.
    /// </summary>
    public enum EActionState
    {
        ACTION_NORAML_STAND = (int)ActorActionStatus.AS_IDLE,
        ACTION_NORAML_HOLD = (int)ActorActionStatus.AS_ABNORMAL,
    }
}
