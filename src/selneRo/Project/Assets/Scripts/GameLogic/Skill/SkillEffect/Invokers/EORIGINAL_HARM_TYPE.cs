using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers
{
    /// <summary>
    /// Kind of the damage a transmit passes on: the values of EDamageType.
    /// </summary>
    public enum EORIGINAL_HARM_TYPE
    {
        EOHT_PHYSICS = (int)EDamageType.AD_DAMAGE,
        EOHT_MAGIC = (int)EDamageType.AP_DAMAGE,
        EOHT_ABSOLUTE = (int)EDamageType.REAL_DAMAGE,
    }
}
