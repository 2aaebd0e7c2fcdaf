/*
 * Gives twelve hero attributes their actor data ids: each member equals the int value of its
 * CharactorDataDefine.EACTORDATA entry, so casting a member to int yields the id directly.
 */
using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// Actor data ids copied from one hero to the one it changes into.
    /// </summary>
    public enum MHeroAttribType
    {
        AT_LV = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2004,
        AT_EXP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2005,
        /// <summary>
        /// Current values come with their caps (HP with HPLIMIT, MP with MPLIMIT), so both halves
        /// of each pair are in the copied set.
        /// </summary>
        AT_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        AT_HPLIMIT = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        AT_MP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2201,
        AT_MPLIMIT = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2205,
        AT_ATTACK = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2401,
        AT_MATTACK = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2411,
        AT_DEFENSE = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2421,
        AT_MDEFENSE = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2431,
        AT_MOVESPEED = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2451,
        AT_CRIT = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2501,
    }
}
