namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Main (1) sub-command of the coin rate times (PromoteActivityMgr).
    /// </summary>
    enum MainProtocolOpcode
    {
        MainOpcode_ReqGetCoinRateTime = (int)EPlayerSubProtcol.COIN_AWARD_RATE_TIME,
    }
}
