/*
 * Holds the combat sub-commands a unit sends, from movement and visibility to buff removal and AI
 * target sync.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-commands CharactorNetController sends for its unit.
    /// </summary>
    enum NET_PROCOTOCAL
    {
        /// <summary>
        /// This has the same value as CProtocols.USER_MOVE and
        /// CommunicationProtocolType.FSMStateChange, since all three come from
        /// PVP_SUB_PVPHEROPOSTION.
        /// </summary>
        NET_CMD_MOVETO = (int)EPvpSubProtcol.PVP_SUB_PVPHEROPOSTION,
        NET_CMD_TRANS_POSTION = (int)EPvpSubProtcol.PVP_SUB_PVPROLEMOVE,
        NET_CMD_VISIBLE = (int)EPvpSubProtcol.PVP_SUB_ROLE_VISIBLE_SYN,
        NET_CMD_LTSTATE = (int)EPvpSubProtcol.PVP_SUB_ROLE_MOVESTATE_OPEN,
        NET_CMD_III_FUNCTOR = (int)EPvpSubProtcol.PVP_SUB_SYN_ACTION_STATE,
        NET_CMD_BUFF_REMOVE = (int)EPvpSubProtcol.PVP_SUB_PVPREMOVEEFFECT_SYN,
        NET_CMD_SET_AI_TARGET = (int)EPvpSubProtcol.PVP_SUB_TARGET_SYN,
    }
}
