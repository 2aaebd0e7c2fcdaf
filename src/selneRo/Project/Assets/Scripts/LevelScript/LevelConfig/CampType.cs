namespace selneRo.Project.Assets.Scripts.LevelScript.LevelConfig
{
    /// <summary>
    /// The side a team fights on. Team 1 is camp A and team 2 is camp B; the other side names
    /// are the spellings the maps use for the same two camps. CAMP_MY and CAMP_ENEMY are only
    /// the fallbacks returned when a team has no statistics, and match neither side.
    /// </summary>
    public enum CampType
    {
        CAMP_TYPE_A = 1,
        CAMP_TYPE_B = 2,
        CAMP_MY = 3,
        CAMP_ENEMY = 4,
        CAMP_TYPE_LEFT = CAMP_TYPE_A,
        CAMP_TYPE_RIGHT = CAMP_TYPE_B,
        CAMP_TYPE_RED = CAMP_TYPE_A,
        CAMP_TYPE_BLUE = CAMP_TYPE_B,
        CAMP_KARSUMEDU = CAMP_TYPE_A,
        CAMP_KUZIKIS = CAMP_TYPE_B,
    }
}
