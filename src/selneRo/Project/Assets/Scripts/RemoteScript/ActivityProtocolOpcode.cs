/*
 * Gives operator activity requests their own names while keeping each value equal to its
 * EActivitySubProtcal sub-command number.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Activity (18) sub-commands of the operator activities (OperatorActivityMgr).
    /// </summary>
    enum ActivityProtocolOpcode
    {
        ActivityOpcode_Req_SyncInfo = (int)EActivitySubProtcal.ACTIVITY_SUB_OPERATOR_STATE,
        ActivityOpcode_Req_GetAward = (int)EActivitySubProtcal.ACTIVITY_SUB_GET_OPERATOR_AWARD,
        /// <summary>
        /// The button-click request is sent as the open-URL sub-command.
        /// </summary>
        ActivityOpcode_Req_OperationBtnClicked = (int)EActivitySubProtcal.ACTIVITY_SUB_OPEN_URL,
    }
}
