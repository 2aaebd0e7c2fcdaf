using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.RecommendEquipController
{
    /// <summary>
    /// Actor data id of the battle gold.
    /// </summary>
    public enum EPropDataItem
    {
        EPI_MONEY = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2541,
    }
}
