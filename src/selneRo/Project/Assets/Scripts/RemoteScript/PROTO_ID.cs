namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-command of the speed check report (PlayerMoveController).
    /// </summary>
    enum PROTO_ID
    {
        XYD_CS_SYNC_STAKE = (int)EPvpSubProtcol.PVN_SUB_CDEH,
    }
}
