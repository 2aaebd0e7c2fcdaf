using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    /// <summary>
    /// Action state an AI object returns its owner to.
    /// </summary>
    public enum EActionFSMStatus
    {
        EAS_IDLE = (int)ActorActionStatus.AS_IDLE,
    }
}
