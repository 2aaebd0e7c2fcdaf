using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelUtility
{
    /// <summary>
    /// Combat sub commands sent by skill effects.
    /// </summary>
    public enum CombatProtclArg
    {
        ECP_SEND_SKILLEFFECT_INSESSENCE = (int)EPvpSubProtcol.PVP_SUB_PVPEFFECT_UPDATE,
    }
}
