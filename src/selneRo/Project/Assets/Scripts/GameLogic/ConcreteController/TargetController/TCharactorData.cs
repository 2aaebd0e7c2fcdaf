namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController
{
    /// <summary>
    /// Ids a target controller reads.
    /// </summary>
    public static class TCharactorData
    {
        /// <summary>
        /// State flag ids: switching target by itself and can be targeted.
        /// </summary>
        public static class CharactorDefaultState
        {
            public const int CDS_CANCHANGE_TARGET = 3024;
            public const int CDS_CANBE_TARGET = 3025;
        }
    }
}
