namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Main (1) sub-command of the offline battle report (OfflineBattleResultMgr).
    /// </summary>
    enum serverMainProtocol
    {
        C2S_SECTION_BATTLE_REPORT = (int)EPlayerSubProtcol.LOGIN_SUB_PVEINFO_REPORT,
    }
}
