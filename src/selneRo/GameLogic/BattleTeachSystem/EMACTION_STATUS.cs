using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.GameLogic.BattleTeachSystem
{
    /// <summary>
    /// Action state the teaching system reports for a dead actor.
    /// </summary>
    public enum EMACTION_STATUS
    {
        EMAS_DEAD = (int)ActorActionStatus.AS_DEAD,
    }
}
