using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// Action state of a standing actor.
    /// </summary>
    public enum ActorActionDefine
    {
        Action_Stand = (int)ActorActionStatus.AS_IDLE,
    }
}
