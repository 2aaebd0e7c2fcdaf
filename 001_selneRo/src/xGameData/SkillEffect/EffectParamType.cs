namespace xGameData.SkillEffect
{
    public enum EffectParamType
    {
    }
}
