namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-commands sent while a reconnecting client loads (CombatReSyncSoliderRev).
    /// </summary>
    enum EProtoCol
    {
        EC_MSG_LOADRATE_INFORM_REQ = (int)EPvpSubProtcol.PVP_SUB_LOADING_PROGRESS,
        EC_MSG_HEROSTATISTICS_REQ = (int)EPvpSubProtcol.PVP_SUB_HERO_ATTRIBUTE_ALL_INFO,
    }
}
