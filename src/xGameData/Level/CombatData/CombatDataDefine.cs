namespace xGameData.Level.CombatData
{
    /// <summary>
    /// Keys of the combat report values.
    /// </summary>
    public class CombatDataDefine
    {
        public enum COMBAT_DATA_ID
        {
            COMBAT_DATA_WAVE = 4,
        }
    }
}
