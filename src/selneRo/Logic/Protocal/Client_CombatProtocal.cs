namespace selneRo.Logic.Protocal
{
    /// <summary>
    /// Combat (50) sub-commands of the battle store (GameStoreStrategy).
    /// </summary>
    enum Client_CombatProtocal
    {
        C2S_BUY_WEAPON_REQ = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVP_BUY_WEAPON,
        C2S_BUY_SKIN_REQ = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVP_BUY_SKIN,
    }
}
