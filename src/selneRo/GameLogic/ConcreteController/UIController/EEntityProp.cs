using xGameData.Charactor;

namespace selneRo.GameLogic.ConcreteController.UIController
{
    /// <summary>
    /// Actor data ids a head bar reads for the HP bar.
    /// </summary>
    public enum EEntityProp
    {
        EEntityProp_Current_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
        EEntityProp_MaxHP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
    }
}
