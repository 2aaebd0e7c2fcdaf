using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Actor data ids; the collision speed has none, so reading it fails.
    /// </summary>
    public enum eActorDynamicAttr
    {
        EACT_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        CEAT_HP_MAX = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        CEAT_COL_DIS_SPEED = 1,
    }
}
