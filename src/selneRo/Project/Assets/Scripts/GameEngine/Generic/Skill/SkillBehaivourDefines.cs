/*
 * Holds the SendMessage method names that the skill action nodes send to their GameObject. It also
 * defines the argument struct for animation registration and a table of hero event method names.
 */
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill
{
    public class SkillBehaivourDefines
    {
        #region event string
       
        /// <summary>
        /// Sent by value as the single SendMessage argument of the registration message, because
        /// SendMessage carries only one object.
        /// </summary>
        public struct SkillAnimRegistParam
        {
            public string AnimationName;
            public int SkillIndex;
        }
        /// <summary>
        /// The strings must match the receiving method names exactly, since SendMessage finds
        /// methods by name. They are static but not readonly, so assigning one elsewhere changes
        /// what the senders call.
        /// </summary>
        public static string SKILL_BEHAVIOUR_SKILL_END = "OnSkill_behaviour_skill_end";

        public static string SKILL_BEHAVIOUR_INTERRUPT_ENABLE = "OnSkill_behaviour_enable_interrupt";

        public static string SKILL_BEHAVIOUR_INTERRUPT_DISABLE = "OnSkill_behaviour_disable_interrupt";

        public static string SKILL_BEHAVIOUR_REGISTE_ANIMATION = "OnSkill_behaviour_registe_animtion";

        public static string SKILL_BEHAVIOUR_INVOKE_SKILL_EFFECT = "OnSkill_behaviour_invoke_effect";

        #endregion
        #region Hero Event
        /// <summary>
        /// The first entry matches the public OnSkill_Hero_Event_Update_Begin method on
        /// SkillChangePostionController, which takes a DynamicCharactor.
        /// </summary>
        public static string[] DynamicCharactorEventMap =  {
            "OnSkill_Hero_Event_Update_Begin",
            "OnSkill_Hero_Event_Update_End",
        };
        #endregion
    }
}
