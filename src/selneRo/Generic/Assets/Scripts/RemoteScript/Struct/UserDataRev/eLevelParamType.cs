using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    /// <summary>
    /// Combat report keys a PVE battle end writes: experience, gold, score, level and honor.
    /// </summary>
    public static class eLevelParamType
    {
        public const int LPT_TOTAL_ENERGY = (int)COMBAT_REPORTER_DATA_ENM.EXP_GET;
        public const int LPT_GET_GOLD = (int)COMBAT_REPORTER_DATA_ENM.GOLD_GET;
        public const int LPT_GET_SCORE = (int)COMBAT_REPORTER_DATA_ENM.SCORE_GET;
        public const int LPT_TOTAL_GLEVEL = (int)COMBAT_REPORTER_DATA_ENM.G_LEVEL;
        public const int LPT_ADD_HONOR = (int)COMBAT_REPORTER_DATA_ENM.COMBAT_HORNO_CHANGE;
    }
}
