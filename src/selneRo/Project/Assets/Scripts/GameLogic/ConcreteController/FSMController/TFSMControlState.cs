using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController
{
    /// <summary>
    /// The control states of a hero's state machine end at Max, the attack state; the skill
    /// states follow it, so state Max + n is the skill in slot n (one-based).
    /// </summary>
    public enum TFSMControlState
    {
        Max = (int)ActorActionStatus.AS_ATTACK,
    }
}
