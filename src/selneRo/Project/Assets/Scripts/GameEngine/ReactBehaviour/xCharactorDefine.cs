using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    /// <summary>
    /// Ids the unit behaviours read from a character.
    /// </summary>
    public static class xCharactorDefine
    {
        /// <summary>
        /// Actor data ids.
        /// </summary>
        public enum EActorDataType
        {
            HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2101,
            MAX_HP = (int)CharactorDataDefine.EACTORDATA.ACTORDATA2105,
        }

        /// <summary>
        /// State flag ids: attacking and switching target by itself.
        /// </summary>
        public enum EActorStateType
        {
            eASTATE_CanAttack = 3003,
            eASTATE_CanSwitchAttack = 3024,
        }
    }
}
