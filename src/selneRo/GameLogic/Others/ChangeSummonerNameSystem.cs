namespace selneRo.GameLogic.Others
{
    /// <summary>
    /// 召唤师改名
    /// </summary>
    public class ChangeSummonerNameSystem
    {
        /// <summary>
        /// How a rename is paid; the change-name script prices each way.
        /// </summary>
        public enum ChangeNameType
        {
            /// <summary>
            /// 用钻石改名
            /// </summary>
            NAME_TOKEN = 1,
        }
    }
}
