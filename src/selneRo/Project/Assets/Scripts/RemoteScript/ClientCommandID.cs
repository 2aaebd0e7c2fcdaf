namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Main (1) sub-commands of the new-player character requests (NewComerSystem).
    /// </summary>
    enum ClientCommandID
    {
        ReqGetNameList = (int)EPlayerSubProtcol.REQ_NEWCOMER_NAME_LIST,
        ReqCreatePlayer = (int)EPlayerSubProtcol.REQ_CREATE_NEWCOMER,
    }
}
