namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-commands the nearby-play host sends before the battle (NearFieldServer).
    /// </summary>
    enum EPVN_COMBAT_PROTOCOL
    {
        PKT_CL_TEAMINFO = (int)EPvpSubProtcol.PVP_SUB_PVPTEAM,
        PKT_CL_READY = (int)EPvpSubProtcol.PVP_SUB_PVPHERO,
        PKT_PVP_START_CLIENT = (int)EPvpSubProtcol.PVP_SUB_ROLE_INIT,
    }
}
