using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy
{
    /// <summary>
    /// Ids a near-network battle uses: the money popup effect and the combat sub-commands for
    /// the loading progress, the loaded state and the winning team.
    /// </summary>
    public enum EngineConstantV2
    {
        FX_MONEY = 10011,
        PVM_LOADPROGRESS = (int)EPvpSubProtcol.PVP_SUB_LOADING_PROGRESS,
        PVM_LOADCOMBAT = (int)EPvpSubProtcol.PVP_SUB_CHECK_COMBAT_START,
        PVM_WINCOMBAT = (int)EPvpSubProtcol.PVP_SUB_COMBAT_RESULT,
    }
}
