namespace xGameData.Config
{
    /// <summary>
    /// System settings definitions.
    /// </summary>
    public class SystemConfigData
    {
        /// <summary>
        /// Where combat logic runs: all on the client (standalone play), against a test server,
        /// on the server with the client smoothing, or on the client from server notices.
        /// </summary>
        public enum NetSimulateType
        {
            STANDALONE = 0,
            NST_TESTSERVER = 1,
            SERVER_SIMULATE = 2,
            LOCAL_SIMULATE = 3,

            NetSimulateType_None = STANDALONE,
            NST_STANDALONE = STANDALONE,
            CLIENT_SIMULATE = STANDALONE,
            Smooth = SERVER_SIMULATE,
        }
    }
}
