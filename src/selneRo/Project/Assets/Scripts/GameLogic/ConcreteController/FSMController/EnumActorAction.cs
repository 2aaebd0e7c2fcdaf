using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController
{
    /// <summary>
    /// Action states a level-event actor changes to; each is the action status of the same
    /// state. Skill states follow ACTION_STR_SKILL0 by skill index, and ACTION_NULLSKILL,
    /// returned when there is no skill, is past the last status.
    /// </summary>
    public enum EnumActorAction
    {
        ACTION_IDLE = (int)ActorActionStatus.AS_IDLE,
        ACTION_ATTACK = (int)ActorActionStatus.AS_ATTACK,
        ACTION_STR_SKILL0 = (int)ActorActionStatus.AS_SKLLL_BEGIN,
        ACTION_UNNORMAL = (int)ActorActionStatus.AS_ABNORMAL,
        ACTION_VICTORY = (int)ActorActionStatus.AS_EXTRA_PERFORM,
        ACTION_DEAD = (int)ActorActionStatus.AS_DEAD,
        ACTION_NULLSKILL = (int)ActorActionStatus.AS_MAX,
    }
}
