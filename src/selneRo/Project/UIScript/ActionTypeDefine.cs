using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Action state the attack button requests.
    /// </summary>
    public enum ActionTypeDefine
    {
        AT_ATTACK = (int)ActorActionStatus.AS_ATTACK,
    }
}
