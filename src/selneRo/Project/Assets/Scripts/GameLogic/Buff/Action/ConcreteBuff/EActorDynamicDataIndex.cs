using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Actor data id of the level.
    /// </summary>
    public enum EActorDynamicDataIndex
    {
        ESDI_LEVEL = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2004,
    }
}
