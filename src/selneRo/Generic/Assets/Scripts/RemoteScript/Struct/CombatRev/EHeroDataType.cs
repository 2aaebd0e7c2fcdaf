/*
 * Gives reconnect names to seven actor data ids. The first six have the same values as the resync
 * ids, and Money is the battle gold id. This means the two enums convert to each other through
 * their int values.
 */
using xGameData.Charactor;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Actor data ids a reconnect restores.
    /// </summary>
    public enum EHeroDataType
    {
        Level = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2004,
        EXP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2005,
        CurrentHP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        HPMax = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        CurrentMP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2201,
        MPMax = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2205,
        Money = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2541,
    }
}
