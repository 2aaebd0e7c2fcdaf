namespace xGameData.SkillEffect
{
    public class SkillEffectData
    {
    }
}
