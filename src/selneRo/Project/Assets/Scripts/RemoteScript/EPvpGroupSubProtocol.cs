/*
 * Sub-codes for group invitations, readiness, start, kicks and match exit, valued 1–8, then 10,
 * then 20.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    enum EPvpGroupSubProtocol
    {
        PvpGroupSubProtocol_InviteFriend = 1,
        PvpGroupSubProtocol_BeInvitedInfo = 2,
        PvpGroupSubProtocol_ResponseInvite = 3,
        PvpGroupSubProtocol_ExitGroup = 4,
        PvpGroupSubProtocol_Ready = 5,
        PvpGroupSubProtocol_Start = 6,
        PvpGroupSubProtocol_Kick = 7,
        PvpGroupSubProtocol_ExitMatch = 8,
        // 客户端建立匹配房间所需要获取玩家信息范型，按照gamerole类型返回
        PvpGroupInTeamPlayerInfo = 10,
        /// <summary>
        /// CancelGoOnMatch stands apart at 20, leaving 9 and 11–19 unused.
        /// </summary>
        PvpGroupSubProtocol_CancelGoOnMatch = 20
    }
}
