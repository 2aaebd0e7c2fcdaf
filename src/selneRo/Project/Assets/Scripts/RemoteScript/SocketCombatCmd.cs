/*
 * Lists, as short constants, the sub-commands sent on two channels: the first four come from
 * EReqCombatSubProtcol for the match channel and the rest from EPvpSubProtcol for the combat
 * channel. A number only has meaning together with its channel, so the same value may appear in
 * both groups without clashing.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Sub-commands SeverMessageDelegate sends on the match (19) and combat (50) channels.
    /// </summary>
    static class SocketCombatCmd
    {
        // match channel
        public const short COMBAT_JOIN_COMBATE = (short)EReqCombatSubProtcol.REQCOMBAT_SUB_JOIN_COMBAT;
        public const short COMBAT_CANCEL_MATCH = (short)EReqCombatSubProtcol.REQCOMBAT_SUB_CANCEL_PVPMATCH;
        public const short COMBAT_REQ_JOIN_RANK_MATCH = (short)EReqCombatSubProtcol.REQCOMBAT_SUB_PK_RANK_PLAYER;
        /// <summary>
        /// COMBAT_PVE_CHANGE_HERO is a match-channel hero selection; COMBAT_CHANGE_SELECT_HERO
        /// below is the combat-channel one, taken from a different source enum.
        /// </summary>
        public const short COMBAT_PVE_CHANGE_HERO = (short)EReqCombatSubProtcol.REQCOMBAT_SUB_HEROSELECT;
        // combat channel
        public const short COMBAT_COMBAT_LOGIN = (short)EPvpSubProtcol.PVP_SUB_LOGIN_SERVER;
        public const short COMBAT_SELECT_CUR_SKIN = (short)EPvpSubProtcol.PVP_SET_CURCOMBATSKIN;
        public const short COMBAT_CHANGE_SELECT_HERO = (short)EPvpSubProtcol.PVP_SUB_HERO_SELECT;
        public const short COMBAT_MINIMAP_WARN = (short)EPvpSubProtcol.PVP_SUB_MINIMAP_WARN;
        // no sender has this slot, so the request is dropped by NetManager
        public const short COMBAT_OB_BYGAMEID = (short)EPvpSubProtcol.PVP_SUB_OB_GAME_STATE;
        /// <summary>
        /// COMBAT_APPLY_SWAP_HERO and COMBAT_DEAL_SWAP_HERO take the request and deal values of the
        /// hero swap.
        /// </summary>
        public const short COMBAT_APPLY_SWAP_HERO = (short)EPvpSubProtcol.PVP_SUB_SWAP_HERO_REQUEST;
        public const short COMBAT_DEAL_SWAP_HERO = (short)EPvpSubProtcol.PVP_SUB_SWAP_HERO_DEAL;
        public const short COMBAT_SHOW_TEAM_HEROLIST = (short)EPvpSubProtcol.PVP_SUB_TEAM_HERO_LIST;
        public const short COMBAT_CHAT = (short)EPvpSubProtcol.PVP_SUB_BP_CHAT_MESSAGE;
        public const short COMBAT_PREPARATION_BATTLE_READY = (short)EPvpSubProtcol.PVP_SUB_PRE_BATTLE_PREPARE;
        public const short COMBAT_CHECK_COMBAT_START = (short)EPvpSubProtcol.PVP_SUB_CHECK_COMBAT_START;
    }
}
