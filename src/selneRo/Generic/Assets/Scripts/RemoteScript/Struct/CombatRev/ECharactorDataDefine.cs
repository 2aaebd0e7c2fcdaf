/*
 * Gives resync names to six actor data ids: level, experience, and current and maximum HP and MP.
 * Each member has the same value as its EACTORDATA id, so a cast either way gives the matching id.
 */
using xGameData.Charactor;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Actor data ids a resync writes.
    /// </summary>
    public enum ECharactorDataDefine
    {
        EUNIT_LEVEL = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2004,
        EUNIT_EXP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2005,
        EUNIT_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        EUNIT_HP_MAX = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        EUNIT_MP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2201,
        EUNIT_MP_MAX = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2205,
    }
}
