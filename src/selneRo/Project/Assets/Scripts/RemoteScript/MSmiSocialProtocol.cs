/*
 * Holds the employer social sub-commands. REQ_ADD_NEW_ADMIRER reuses the general add-friend value,
 * while the other three take the employer-specific ESocialSubProtcol members.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Social (26) sub-commands of the employer friends (EmployerFriendMgr).
    /// </summary>
    enum MSmiSocialProtocol
    {
        REQ_ADD_NEW_ADMIRER = (int)ESocialSubProtcol.SOCIAL_SUB_REQUEST_ADD_FRIEND,
        REQ_EMPLOYED_ME_ADMIRER_LIST = (int)ESocialSubProtcol.SOCIAL_SUB_EMPLOYMEFRIEND,
        REQ_EMPLOYED_ADMIRER_LIST = (int)ESocialSubProtcol.SOCIAL_SUB_EMPLOYERFRIEND_LIST,
        REQ_EMPLOY_ADMIRER = (int)ESocialSubProtcol.SOCIAL_SUB_REQBECOMEEMPLOYER,
    }
}
