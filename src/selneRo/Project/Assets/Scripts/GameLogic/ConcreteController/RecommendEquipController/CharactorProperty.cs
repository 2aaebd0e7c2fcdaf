using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.RecommendEquipController
{
    /// <summary>
    /// Actor data id of the battle gold.
    /// </summary>
    public enum CharactorProperty
    {
        Money = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2541,
    }
}
