namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    /// <summary>
    /// League replies.
    /// </summary>
    public static class LeagueDefine
    {
        /// <summary>
        /// Result of a league match request; 0 is success.
        /// </summary>
        public enum LeagueMatchErrorCode
        {
            ERR_SUCCESS = 0,
        }

        /// <summary>
        /// Time notices of a league match: the time left to enter.
        /// </summary>
        public enum LeagueMatchTimeType
        {
            TIMEOUT_ENTER = 1,
        }
    }
}
