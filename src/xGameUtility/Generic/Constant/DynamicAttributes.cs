using xGameData.Charactor;

namespace xGameUtility.Generic.Constant
{
    /// <summary>
    /// Keys of attributes in a character's data group.
    /// </summary>
    public static class DynamicAttributes
    {
        public const int ATT_AD_ATTACK = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2401;
        public const int ATT_AP_ATTACK = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2411;
        public const int ATT_ATTACK_SPEED = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2441;
    }
}
