namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-command of the gem page choice in hero select (GemPageMgr).
    /// </summary>
    enum CombatProtocal
    {
        ChooseGemPageReq = (int)EPvpSubProtcol.PVP_CHOOSE_INSCRIPTION_PAGE,
    }
}
