/*
 * Holds the package award sub-commands for the package state, the daily, accumulated and
 * activation-code awards, and the charge award. Each is taken from an EActivitySubProtcal member.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Activity (18) sub-commands of the package awards (PackageAwardSystem, ChargeActivityMgr).
    /// </summary>
    enum PROTOCAL_ACTIVITY
    {
        /// <summary>
        /// PROTOCAL_ACTIVITY_PACKAGE_OPER maps to the package state value, not to an award fetch
        /// like the four members after it.
        /// </summary>
        PROTOCAL_ACTIVITY_PACKAGE_OPER = (int)EActivitySubProtcal.ACTIVITY_SUB_PACKAGE_STATE,
        PROTOCAL_ACTIVITY_PACKAGE_GET_GIFT = (int)EActivitySubProtcal.ACTIVITY_SUB_DAILYAWARD_GET,
        PROTOCAL_ACTIVITY_PACKAGE_GET_ACCUMULATE = (int)EActivitySubProtcal.ACTIVITY_SUB_ACCUMULATEAWARD_GET,
        PROTOCAL_ACTIVITY_PACKAGE_GET_ACTIVATION_CODE = (int)EActivitySubProtcal.ACTIVITY_SUB_ACTIVATIONAWARD_GET,
        PROTOCAL_ACTIVITY_GET_CHARGE_PACKAGE_AWARD = (int)EActivitySubProtcal.ACTIVITY_SUB_CHARGE_AWARD,
    }
}
