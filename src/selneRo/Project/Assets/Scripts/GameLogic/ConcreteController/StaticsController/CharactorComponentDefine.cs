namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.StaticsController
{
    /// <summary>
    /// Ids the statics controllers set.
    /// </summary>
    public static class CharactorComponentDefine
    {
        /// <summary>
        /// State flag id: can be hit (3011).
        /// </summary>
        public static class ActorCombatProp
        {
            public const int BEATTACKED = 3011;
        }
    }
}
