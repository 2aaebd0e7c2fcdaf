namespace selneRo.GameLogic.Others.PackageSystem
{
    /// <summary>
    /// Sub-commands of the activity channel for the daily and weekly tasks, at the senders and
    /// receivers the activity creators hold for them: the task states come with the operator
    /// activity state (14, OperatorActivityStateRev), a claimed task answers on 26
    /// (NotifyGetEverydayTaskAwardRev), a week task on 22 and the week's extra award on 27.
    /// </summary>
    public enum SActivityOperation
    {
        RequestDayNightTask = 14,
        RequestGetEverydayTaskAward = 26,
        RequestGetWeekTaskAward = 22,
        RequestGetWeekAwardExtra = 27,
    }
}
