namespace selneRo.Battle
{
    /// <summary>
    /// Combat (50) sub-command of the path-finding move target (PathFindingMoveController).
    /// </summary>
    enum ClientPlayerProtcolID
    {
        ePMove = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVN_SUB_SOLDIER_MOVE,
    }
}
