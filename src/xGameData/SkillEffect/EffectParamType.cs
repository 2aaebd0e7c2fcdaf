namespace xGameData.SkillEffect
{
    /// <summary>
    /// Parameter slots of an attribute damage effect: the attribute read, how it is turned into
    /// damage, and the damage kind.
    /// </summary>
    public enum EffectParamType
    {
        PARAM_PROPERTY = 0,
        PARAM_VALUE_TYPE = 1,
        PARAM_FORMULA = 2,
        PARAM_RATE = 3,
        PARAM_RATIO = 4,
        PARAM_VALUE = 5,
        PARAM_DAMAGE_TYPE = 6,
    }
}
