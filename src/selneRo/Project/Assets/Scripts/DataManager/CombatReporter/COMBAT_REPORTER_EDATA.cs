namespace selneRo.Project.Assets.Scripts.DataManager.CombatReporter
{
    /// <summary>
    /// Report keys the nearby-play host resets at the end of its battle (NearFieldServer), as the
    /// int keys CombatReporterData takes. The report keeps no assist counter, so ASSIST_TOTAL is
    /// CLIENT_BEGIN, which no counter uses, and its reset changes nothing.
    /// </summary>
    static class COMBAT_REPORTER_EDATA
    {
        public const int KILL_TOTAL = (int)COMBAT_REPORTER_DATA_ENM.COMBAT_KILL_NUM;
        public const int DEAD_TOTAL = (int)COMBAT_REPORTER_DATA_ENM.KILLED_NUM;
        public const int ASSIST_TOTAL = (int)COMBAT_REPORTER_DATA_ENM.CLIENT_BEGIN;
        public const int GOLD_TOTAL = (int)COMBAT_REPORTER_DATA_ENM.GOLD_GET;
        public const int RESULT = (int)COMBAT_REPORTER_DATA_ENM.COMBAT_RESULT;
    }
}
