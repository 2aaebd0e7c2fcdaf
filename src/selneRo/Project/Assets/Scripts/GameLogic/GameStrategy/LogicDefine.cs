namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy
{
    /// <summary>
    /// Combat logic constants.
    /// </summary>
    public static class LogicDefine
    {
        /// <summary>
        /// How a kill was made; only damage kills count toward the hero kill tallies.
        /// </summary>
        public enum ATTCKTYPE
        {
            ATTCKTYPE_DAMAGE = 0,
        }
    }
}
