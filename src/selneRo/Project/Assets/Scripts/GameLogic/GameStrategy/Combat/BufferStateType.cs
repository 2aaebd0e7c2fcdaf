using xGameData.SkillEffect;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat
{
    /// <summary>
    /// Buff types that keep a dying character alive: the dead-relive buff and the invincible
    /// buff.
    /// </summary>
    public enum BufferStateType
    {
        EBST_DELAYDEAD = (int)SkillEffectDataDefine.EBuffEffectType.EBEF_DEAD_RELIVE,
        EBST_UNDEAD = (int)SkillEffectDataDefine.EBuffEffectType.EBEF_INVINCIBLE,
    }
}
