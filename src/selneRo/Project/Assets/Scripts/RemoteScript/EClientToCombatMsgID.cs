namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Combat (50) sub-command of the inscription page switch (InscriptionSystem).
    /// </summary>
    enum EClientToCombatMsgID
    {
        ReqSwitchSkillPage = (int)EPvpSubProtcol.PVP_CHOOSE_INSCRIPTION_PAGE,
    }
}
