namespace xGameData.SkillEffect
{
    public class SkillEffectParm
    {
    }
}
