namespace selneRo.GameLogic.Others.PackageSystem
{
    /// <summary>
    /// Sub-commands of the activity channel for the daily and weekly tasks.
    /// </summary>
    public enum SActivityOperation
    {
        RequestDayNightTask = 1,
        RequestGetEverydayTaskAward,
        RequestGetWeekTaskAward,
        RequestGetWeekAwardExtra,
    }
}
