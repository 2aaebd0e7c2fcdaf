using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    /// <summary>
    /// Hero states a position sync reads and writes as action statuses: idle, and defending,
    /// which has a status of its own between walking and attacking.
    /// </summary>
    public enum CharStatus
    {
        IDLE = (int)ActorActionStatus.AS_IDLE,
        DEFEND = (int)ActorActionStatus.AS_WALK + 1,
    }
}
