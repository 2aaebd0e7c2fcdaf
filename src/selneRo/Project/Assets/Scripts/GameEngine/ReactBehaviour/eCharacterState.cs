using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    /// <summary>
    /// Action states a behaviour requests.
    /// </summary>
    public enum eCharacterState
    {
        State_Idle = (int)ActorActionStatus.AS_IDLE,
        State_Attack = (int)ActorActionStatus.AS_ATTACK,
    }
}
