namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Activity (18) sub-commands of the recruit tasks (RecruitTaskMgr).
    /// </summary>
    enum OperatorActivityProtocol
    {
        CS_GET_ACTIVE_TYPE = (int)EActivitySubProtcal.RECRUIT_TASK_SUB_REQUEST_CONFIG,
        CS_OPEN_ACTIVITY = (int)EActivitySubProtcal.RECRUIT_TASK_SUB_REQUEST_STATE,
        CH_AEARD_REQ = (int)EActivitySubProtcal.RECRUIT_TASK_SUB_REQUEST_AWARD,
    }
}
