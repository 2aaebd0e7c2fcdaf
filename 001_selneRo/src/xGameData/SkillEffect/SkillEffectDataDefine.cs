namespace xGameData.SkillEffect
{
    public class SkillEffectDataDefine
    {
    }
}
