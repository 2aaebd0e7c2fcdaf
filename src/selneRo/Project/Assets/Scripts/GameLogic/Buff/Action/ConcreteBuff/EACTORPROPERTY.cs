using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Actor data id of the critical rate.
    /// </summary>
    public enum EACTORPROPERTY
    {
        EAP_CRITICALRATE = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2501,
    }
}
