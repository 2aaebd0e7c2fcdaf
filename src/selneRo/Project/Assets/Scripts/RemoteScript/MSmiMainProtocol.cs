namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Main (1) sub-commands of the employer store (EmployerStoreMgr).
    /// </summary>
    enum MSmiMainProtocol
    {
        REQ_GOODS_EMPLOY = (int)EPlayerSubProtcol.EMPLOYER_STORE,
        REQ_PURCHASE_EMPLOY = (int)EPlayerSubProtcol.EMPLOYER_STORE_BUY,
    }
}
