namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-command of the position sync in pvpHeropostionRev.
    /// </summary>
    enum CProtocols
    {
        USER_MOVE = (int)EPvpSubProtcol.PVP_SUB_PVPHEROPOSTION,
    }
}
