using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace xGameData.PublicEnum
{
    /// <summary>
    /// Action states under the names the battle state code uses: attacks and skills run from
    /// ATTACK to SKILL_6.
    /// </summary>
    public enum ACTION_STATUS
    {
        IDLE = (int)ActorActionStatus.AS_IDLE,
        JUMP = (int)ActorActionStatus.AS_WALK,
        ATTACK = (int)ActorActionStatus.AS_ATTACK,
        SKILL_6 = (int)ActorActionStatus.AS_SKILL_END,
        DEATH = (int)ActorActionStatus.AS_DEAD,
    }
}
