using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// Actor data id of the revive time.
    /// </summary>
    public static class DynamicDataKey
    {
        public const int BattleReliveCD = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2551;
    }
}
