using xGameData.Charactor;

namespace selneRo.Server.SharedCode
{
    /// <summary>
    /// Actor data ids a poison or shield effect reads.
    /// </summary>
    public enum EActorProperty
    {
        CurHP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        MaxHP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        AttackVampirePercent = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2461,
        MagicVampirePercent = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2471,
    }
}
