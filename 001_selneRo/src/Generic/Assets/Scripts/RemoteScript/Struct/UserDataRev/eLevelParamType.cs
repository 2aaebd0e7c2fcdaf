namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    /// <summary>
    /// Keys of the combat report a PVE battle end writes: experience, gold, score, level and
    /// honor.
    /// </summary>
    public static class eLevelParamType
    {
        public const int LPT_TOTAL_ENERGY = 1001;
        public const int LPT_GET_GOLD = 1002;
        public const int LPT_GET_SCORE = 1003;
        public const int LPT_TOTAL_GLEVEL = 1004;
        public const int LPT_ADD_HONOR = 1010;
    }
}
