/*
 * Short constants for the eight team sub-commands, each the value of an EPvpGroupSubProtocol
 * member.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Sub-commands SeverMessageDelegate sends on the team (pvp-group, 34) channel.
    /// </summary>
    static class SocketPvpTeamCmd
    {
        public const short TEAM_INVITE = (short)EPvpGroupSubProtocol.PvpGroupSubProtocol_InviteFriend;
        /// <summary>
        /// TEAM_RESPONSE carries ResponseInvite, the reply side of TEAM_INVITE.
        /// </summary>
        public const short TEAM_RESPONSE = (short)EPvpGroupSubProtocol.PvpGroupSubProtocol_ResponseInvite;
        public const short TEAM_QUIT = (short)EPvpGroupSubProtocol.PvpGroupSubProtocol_ExitGroup;
        public const short TEAM_READY = (short)EPvpGroupSubProtocol.PvpGroupSubProtocol_Ready;
        public const short TEAM_START = (short)EPvpGroupSubProtocol.PvpGroupSubProtocol_Start;
        public const short TEAM_KICK = (short)EPvpGroupSubProtocol.PvpGroupSubProtocol_Kick;
        /// <summary>
        /// Two cancels with different values: TEAM_CANCEL_MATCH carries ExitMatch and
        /// TEAM_CANCEL_ALONE_MATCH carries CancelGoOnMatch, so they are not interchangeable.
        /// </summary>
        public const short TEAM_CANCEL_MATCH = (short)EPvpGroupSubProtocol.PvpGroupSubProtocol_ExitMatch;
        public const short TEAM_CANCEL_ALONE_MATCH = (short)EPvpGroupSubProtocol.PvpGroupSubProtocol_CancelGoOnMatch;
    }
}
