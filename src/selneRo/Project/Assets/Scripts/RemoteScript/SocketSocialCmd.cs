/*
 * Short constants for seven social sub-commands, each the value of an ESocialSubProtcol member.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Sub-commands SeverMessageDelegate sends on the social channel (26).
    /// </summary>
    static class SocketSocialCmd
    {
        public const short SOCIAL_SEARCH_FRIEND = (short)ESocialSubProtcol.SOCIAL_SUB_SEARCH_PLAYER;
        public const short SOCIAL_POST_ADD_FRIEND = (short)ESocialSubProtcol.SOCIAL_SUB_REQUEST_ADD_FRIEND;
        public const short SOCIAL_POST_DEL_FRIEND = (short)ESocialSubProtcol.SOCIAL_SUB_DELETE_FRIEND;
        /// <summary>
        /// SOCIAL_POST_FRIEND_LIST and SOCIAL_POST_PROPOSER_LIST carry the UPDATE_FRIEND_LIST and
        /// UPDATE_APPLY_LIST values.
        /// </summary>
        public const short SOCIAL_POST_FRIEND_LIST = (short)ESocialSubProtcol.SOCIAL_SUB_UPDATE_FRIEND_LIST;
        public const short SOCIAL_POST_PROPOSER_LIST = (short)ESocialSubProtcol.SOCIAL_SUB_UPDATE_APPLY_LIST;
        /// <summary>
        /// SOCIAL_POST_REP_AGREE carries ACKNOWLEDGE_APPLY; SOCIAL_POST_SWEEP_ADD_FRIEND carries
        /// SWEEP_ADDFRIEND.
        /// </summary>
        public const short SOCIAL_POST_REP_AGREE = (short)ESocialSubProtcol.SOCIAL_SUB_ACKNOWLEDGE_APPLY;
        public const short SOCIAL_POST_SWEEP_ADD_FRIEND = (short)ESocialSubProtcol.SOCIAL_SUB_SWEEP_ADDFRIEND;
    }
}
