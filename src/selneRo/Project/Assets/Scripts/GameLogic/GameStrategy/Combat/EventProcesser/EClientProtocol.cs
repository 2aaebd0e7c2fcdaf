/*
 * Gives battle drop, shop and item requests their own names for PVP sub-protocol values; casting a
 * member to int gives the same number as the EPvpSubProtcol entry it names.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.EventProcesser
{
    /// <summary>
    /// Combat (50) sub-commands PVPEventProcesser sends for drops, the battle shop and items.
    /// </summary>
    enum EClientProtocol
    {
        /// <summary>
        /// Requesting box drops uses the item pick-up sync value.
        /// </summary>
        COMBATACT_GETBOXDROPS = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVP_SUB_PICKUP_ITEM_SYN,
        COMBATACT_EXCHANGE = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVP_SUB_BUY_HERO_PROP,
        COMBATACT_RECYCLEREQUEST = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVP_SUB_SELL_HERO_PROP,
        COMBATACT_USEITEM = (int)selneRo.Project.Assets.Scripts.RemoteScript.EPvpSubProtcol.PVP_SUB_USEPROP_SYN,
    }
}
