namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Corps (35) sub-commands of the corps invites (CorpsInviteMgr).
    /// </summary>
    enum CorpsProtocol
    {
        CG_INVITE_JOIN = (int)ECorpsSubProtocol.CorpsSubProtocol_InviteJoinCorps,
        CG_DEAL_INVITE = (int)ECorpsSubProtocol.CorpsSubProtocol_DealInvite,
    }
}
