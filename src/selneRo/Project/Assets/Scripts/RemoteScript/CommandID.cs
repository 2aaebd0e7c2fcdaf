namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-commands of the hero attack state (HeroAttackState).
    /// </summary>
    enum CommandID
    {
        COMBATATTACK_C2S_REQ_USESKILL = (int)EPvpSubProtcol.PVP_SUB_SKILLKEY_START,
        COMBATATTACK_C2S_NOTIFY_PLAYER_OUTLINE = (int)EPvpSubProtcol.PVN_SUB_CDEH,
    }
}
