namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.EventProcesser
{
    /// <summary>
    /// Combat (50) sub-command PVPEventProcesser sends to tell the others a unit died and dropped.
    /// </summary>
    enum EServerProtocol
    {
        COMBATACT_DROPITEM = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVP_SUB_PVPROLEDIE,
    }
}
