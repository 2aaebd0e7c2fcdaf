using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Action status of a skill's assisting attack.
    /// </summary>
    public enum EActionStatus
    {
        EACTION_SKILL_ASSIST_ATTACK = (int)ActorActionStatus.AS_ATTACK,
    }
}
