namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Activity (18) sub-command of the daily task config request (EverdayTaskConfigFileMgr).
    /// </summary>
    enum ActivityProtocolType
    {
        QueryEverydayTask = (int)EActivitySubProtcal.TASK_SUB_REQUEST_CONFIG,
    }
}
