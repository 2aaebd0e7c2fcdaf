using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic
{
    /// <summary>
    /// State-machine states as the input and move controllers name them: Idle is the idle
    /// action status.
    /// </summary>
    public enum FSMType
    {
        Idle = (int)ActorActionStatus.AS_IDLE,
    }
}
