using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.EventProcesser
{
    /// <summary>
    /// Actor data id of the battle gold.
    /// </summary>
    public enum BattleDynamicProperty
    {
        BDP_BattleMoney = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2541,
    }
}
