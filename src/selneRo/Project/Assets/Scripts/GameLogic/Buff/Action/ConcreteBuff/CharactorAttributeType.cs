using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Attribute ids named by buff parameters. They are the actor data ids of the same values;
    /// the cure HP pair and the attack range have no actor data value, so reading them fails.
    /// </summary>
    public enum CharactorAttributeType
    {
        ECAT_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        ECAT_HP_MAX = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        ECAT_MP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2201,
        ECAT_MPMAX = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2205,
        ECAT_ACCURATERECOVER = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2481,
        ECAT_CUREHP = 1,
        ECAT_CUREHPMAX = 2,
        ECAT_ATTACKRANGE = 3,
    }
}
