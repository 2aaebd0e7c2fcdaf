using selneRo.Project.Assets.Scripts.RemoteScript;

namespace xGameData.Net
{
    /// <summary>
    /// Combat sub commands the client reports to the combat server.
    /// </summary>
    public enum LogicOpCode
    {
        UDP_EC_DAMAGE = (int)EPvpSubProtcol.PVP_SUB_ONDAMAGE,
        UDP_EC_DEAD = (int)EPvpSubProtcol.PVP_SUB_PVPROLEDIE,
        UDP_EC_HEAL = (int)EPvpSubProtcol.PVP_SUB_PVPADDHEAL_UPDATE,
    }
}
