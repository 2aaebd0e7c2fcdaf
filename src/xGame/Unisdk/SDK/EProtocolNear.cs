/*
 * Nearby-play sub-commands for user info, proxy info and team ready. Each is cast from
 * ENearSubProtcol, so its number always follows that enum.
 */
namespace xGame.Unisdk.SDK
{
    /// <summary>
    /// Nearby-play (25) sub-commands (NearFieldServer).
    /// </summary>
    enum EProtocolNear
    {
        PI_NEW_SEND_USERINFO = (int)selneRo.Project.Assets.Scripts.RemoteScript.ENearSubProtcol.NEAR_SUB_USERINFO,
        PI_NEW_SEND_PROXYINFO = (int)selneRo.Project.Assets.Scripts.RemoteScript.ENearSubProtcol.NEAR_SUB_PROXY,
        PI_NEW_SEND_INTEAM_READY = (int)selneRo.Project.Assets.Scripts.RemoteScript.ENearSubProtcol.NEAR_SUB_READY,
    }
}
