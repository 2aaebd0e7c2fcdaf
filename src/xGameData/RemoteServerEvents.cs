using selneRo.Project.Assets.Scripts.RemoteScript;

namespace xGameData
{
    /// <summary>
    /// Combat sub commands the level scripts send to the combat server.
    /// </summary>
    public enum RemoteServerEvents
    {
        SEI_CS_SendBattleLoadProgress = (int)EPvpSubProtcol.PVP_SUB_LOADING_PROGRESS,
        SEI_CS_ChangeData = (int)EPvpSubProtcol.PVP_SUB_TEAM_ATTRIBUTE_SYN,
    }
}
