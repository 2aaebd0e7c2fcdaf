using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// Constants of attribute damage.
    /// </summary>
    public static class CommmonConstant
    {
        /// <summary>
        /// Damage types: the values of EDamageType.
        /// </summary>
        public enum DamageTypeDefine
        {
            AD = (int)EDamageType.AD_DAMAGE,
            AP = (int)EDamageType.AP_DAMAGE,
            REAL = (int)EDamageType.REAL_DAMAGE,
        }
    }
}
