namespace xGameData.SkillEffect
{
    /// <summary>
    /// Parameter slots (for SkillEffectData.GetParam) of the teleport, tele-attack and
    /// thinking-heal effects. TelePort_SelfStart..TelePort_SelfEnd hold effect ids.
    /// </summary>
    public enum SkillEffectParm
    {
        Role_id = 0,
        TelePort_Selcet = 1,
        Bark_worldOr3D = 2,
        TelePort_LongDistance = 3,
        TelePort_SelfColor = 4,
        TelePort_SelfStart = 5,
        TelePort_SelfEnd = 6,
        Tele_MaxDistance = 7,
        Tele_Speed = 8,

        TeleAttack_DamageType = 0,
        TeleAttack_FixValue = 1,
        TeleAttack_BaseType = 2,
        TeleAttack_ExtraPencent = 3,
        Tele_FixValue = 4,

        ThinkingH_FixValue = 0,
        ThinkingH_DType = 1,
        ThinkingH_ConvertPercent = 2,
        ThinkingH_CorrectP = 3,
    }
}
