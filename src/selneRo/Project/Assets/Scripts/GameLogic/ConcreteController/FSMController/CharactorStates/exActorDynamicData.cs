using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// Ids a net-moving character reads.
    /// </summary>
    public static class exActorDynamicData
    {
        /// <summary>
        /// Actor data ids: the move speed.
        /// </summary>
        public enum Property
        {
            MoveSpeed = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2451,
        }
    }
}
