using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// Action state of a dead character.
    /// </summary>
    public enum DynamicCharactorActionStatus
    {
        DCAS_DIE = (int)ActorActionStatus.AS_DEAD,
    }
}
