namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-commands sent by LevelInfoManager and ReactSoldierBehaviour.
    /// </summary>
    enum CombatProtocol
    {
        // no sender has this slot, so the request is dropped by NetManager
        CPI_BAG_UPDATE_EX = (int)EPvpSubProtcol.PVP_SUB_UPDATE_BACK,
        CPI_KEY_DATA_CHECK_FAIL = (int)EPvpSubProtcol.PVN_SUB_CDEH,
        eRectifyDir = (int)EPvpSubProtcol.PVN_SUB_SOLDIER_MOVE,
    }
}
