using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Actor data ids a buff restores, each current value with its maximum; energy is the XP
    /// pair.
    /// </summary>
    public enum ACTORATTR
    {
        DA_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        CA_MAXHP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        DA_MP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2201,
        CA_MAXMP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2205,
        DA_ENERGY = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2301,
        CA_MAXENERGY = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2303,
    }
}
