namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-commands the nearby-play host sends in the battle (NearFieldServer).
    /// </summary>
    enum EPVP_COMBAT_PROTOCOL
    {
        PKT_CL_START = (int)EPvpSubProtcol.PVP_SUB_PVPCOMBATSTART,
        PKT_CL_ACTORDATACHANGERREQ = (int)EPvpSubProtcol.PVP_SUB_HERO_ATTRIBUTE_SYN,
        PKT_PVP_SUMMON_MINION_ACK = (int)EPvpSubProtcol.PVP_SUB_PVPROLEBORN,
    }
}
