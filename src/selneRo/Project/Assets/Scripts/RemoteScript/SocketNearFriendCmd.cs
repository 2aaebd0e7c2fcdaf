/*
 * Short constants for the three near-friend sub-commands, taken from ENearFriendSubProtcol.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Sub-commands SeverMessageDelegate sends on the near-friend channel (32).
    /// </summary>
    static class SocketNearFriendCmd
    {
        /// <summary>
        /// NEAR_FRIEND_JOIN and NEAR_FRIEND_QUIT carry the JoinToGprs and QuitGprs values.
        /// </summary>
        public const short NEAR_FRIEND_JOIN = (short)ENearFriendSubProtcol.NearFriendSubProtcol_JoinToGprs;
        public const short NEAR_FRIEND_QUIT = (short)ENearFriendSubProtcol.NearFriendSubProtcol_QuitGprs;
        public const short NEAR_FRIEND_SEARCH = (short)ENearFriendSubProtcol.NearFriendSubProtcol_ReSearch;
    }
}
