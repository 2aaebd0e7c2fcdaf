namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Flag NearFieldServer puts into the AIType argument of its combat sends; NetManager does not
    /// read that argument.
    /// </summary>
    enum LOGOMASK
    {
        LOGO_XGAME_BIT,
    }
}
