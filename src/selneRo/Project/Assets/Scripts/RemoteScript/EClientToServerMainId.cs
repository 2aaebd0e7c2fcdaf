/*
 * Holds the inscription request sub-commands, each copied from an EPlayerSubProtcol member so the
 * value follows that enum.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Main (1) sub-commands of the inscription requests (InscriptionSystem).
    /// </summary>
    enum EClientToServerMainId
    {
        ReqPlayerInscriptionList = (int)EPlayerSubProtcol.USER_REQUEST_INSCRIPTION,
        ReqEquipInscription = (int)EPlayerSubProtcol.USER_EQUIP_INSCRIPTION,
        ReqInscriptionFusion = (int)EPlayerSubProtcol.USER_FUSION_INSCRIPTION,
        ReqInscriptionPolish = (int)EPlayerSubProtcol.USER_POLISH_INSCRIPTION,
        ReqPlayerInscriptionPage = (int)EPlayerSubProtcol.USER_REQUEST_INSCRIPTION_PAGE,
        ReqReduceInscriptionDuration = (int)EPlayerSubProtcol.USER_REPAIR_INSCRIPTION,
        /// <summary>
        /// ReqBuySpellPage and ReqChangeSpellPageName use the same two EPlayerSubProtcol members as
        /// the gem page create and rename requests, so both sets send identical numbers.
        /// </summary>
        ReqBuySpellPage = (int)EPlayerSubProtcol.USER_NEW_INSCRIPTION_PAGE,
        ReqChangeSpellPageName = (int)EPlayerSubProtcol.USER_MODIFY_INSCRIPTION_PAGE_NAME,
    }
}
