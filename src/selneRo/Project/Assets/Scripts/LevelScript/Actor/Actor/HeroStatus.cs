using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor
{
    /// <summary>
    /// Action statuses of a hero: the attack, and the first skill, from which the skills count
    /// by index.
    /// </summary>
    public enum HeroStatus
    {
        HS_SKILL_ASSIST_ATTACK = (int)ActorActionStatus.AS_ATTACK,
        HS_NORMAL_SKILL1 = (int)ActorActionStatus.AS_SKLLL_BEGIN,
    }
}
