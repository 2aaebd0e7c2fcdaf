namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Main (1) sub-commands of the corps invite list (CorpsDefine) and the streamer notice
    /// (AfreecaMgr).
    /// </summary>
    enum MainProtocol
    {
        C_CorpsInviteList = (int)EPlayerSubProtcol.CORPS_INVITE_LIST,
        S_AfreecaNotify = (int)EPlayerSubProtcol.AFREECA_UPDATEBJ,
    }
}
