using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    /// <summary>
    /// Ids a chest reads.
    /// </summary>
    public static class xGameTypes
    {
        public static class ActorData
        {
            /// <summary>
            /// Actor data ids: the revive time.
            /// </summary>
            public enum EDynamicNumericDefine
            {
                DND_RELIVE_COOLDOWN = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2551,
            }
        }
    }
}
