namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-command of the position sync after a teleport effect (TransInsEffectCmd).
    /// </summary>
    enum ServerListenerEvent
    {
        GOHOME = (int)EPvpSubProtcol.PVP_SUB_PVPHEROPOSTION,
    }
}
