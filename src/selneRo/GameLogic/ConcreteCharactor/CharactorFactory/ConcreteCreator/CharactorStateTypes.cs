using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.GameLogic.ConcreteCharactor.CharactorFactory.ConcreteCreator
{
    /// <summary>
    /// States a creator adds to a simple state machine.
    /// </summary>
    public static class CharactorStateTypes
    {
        public const int Idle = (int)ActorActionStatus.AS_IDLE;
        public const int Dead = (int)ActorActionStatus.AS_DEAD;
    }
}
