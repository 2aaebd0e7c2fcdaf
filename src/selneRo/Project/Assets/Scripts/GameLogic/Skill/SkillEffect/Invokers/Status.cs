using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// States of a character's state machine.
    /// </summary>
    public static class Status
    {
        /// <summary>
        /// Action statuses: dead.
        /// </summary>
        public enum eStatus
        {
            Dead = (int)ActorActionStatus.AS_DEAD,
        }
    }
}
