namespace selneRo.RemoteModel
{
    /// <summary>
    /// Sub-commands sent by ChallengeSystem (rank 24, match 19), ChargeSystem (main 1, combat 50) and CapitulateSystem (combat 50).
    /// </summary>
    enum ProtoCmdEnum
    {
        // rank channel
        CMD_REQ_RANK_EXPLORE = (int)selneRo.Project.Assets.Scripts.RemoteScript.ERankSubProtcol.RANK_SUB_CHALLENGESEARCHE_LIST,
        // match channel
        CMD_START_COMBAT = (int)selneRo.Project.Assets.Scripts.RemoteScript.EReqCombatSubProtcol.REQCOMBAT_SUB_CHALLENGE_PLAYER,
        // main channel
        CMD_CHARGE_REQ = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPlayerSubProtcol.USER_CHARGE,
        CMD_CHARGE_BYMONEY = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPlayerSubProtcol.USER_CHARGE_BY_MONEY,
        // combat channel
        CMD_BUY_RELIVE = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVP_SUB_BUYRELIVE,
        CMD_PROPOSE_CAPITULATE = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVP_SUB_PROPOSE_CAPITULATE,
        CMD_SEND_CAPITULATE_VOTERESULT = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVP_SUB_CAPITULATE_CHOICE,
    }
}
