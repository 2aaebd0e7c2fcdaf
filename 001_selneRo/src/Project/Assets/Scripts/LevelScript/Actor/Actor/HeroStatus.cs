using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor
{
    /// <summary>
    /// A hero's state-machine states as the path-finding move controller names them: the attack
    /// state, and the first skill state, from which the skill states count up.
    /// </summary>
    public enum HeroStatus
    {
        HS_SKILL_ASSIST_ATTACK = (int)ActorActionStatus.AS_ATTACK,
        HS_NORMAL_SKILL1 = (int)ActorActionStatus.AS_SKLLL_BEGIN,
    }
}
