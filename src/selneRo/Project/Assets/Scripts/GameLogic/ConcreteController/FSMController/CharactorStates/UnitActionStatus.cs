using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// Action state of a hero's attack.
    /// </summary>
    public enum UnitActionStatus
    {
        UAS_HEROATTACK = (int)ActorActionStatus.AS_ATTACK,
    }
}
