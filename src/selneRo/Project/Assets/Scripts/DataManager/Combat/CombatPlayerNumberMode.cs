namespace selneRo.Project.Assets.Scripts.DataManager.Combat
{
    /// <summary>
    /// Players on each side; the value is the count itself (ONE is 1, FIVE is 5) and is sent to
    /// the server as a byte. The other names are the spellings the screens use for the same
    /// counts.
    /// </summary>
    public enum CombatPlayerNumberMode
    {
        ONE = 1,
        TWO = 2,
        THREE = 3,
        FIVE = 5,
        CPNM_ONE = ONE,
        mode_1V1 = ONE,
        Mode_1V1 = ONE,
        PlayerNumber_1V1 = ONE,
        OnePlayervOnePlayer = ONE,
        BATTLE_TYPE_1V1 = ONE,
        Room_1v1 = ONE,
        Single = ONE,
        CombatSolo = ONE,
        CPN_1C1 = ONE,
        CPNM_TWO = TWO,
        mode_2V2 = TWO,
        Mode_2V2 = TWO,
        PlayerNumber_2V2 = TWO,
        TwoPlayervTwoPlayer = TWO,
        BATTLE_TYPE_2V2 = TWO,
        Room_2v2 = TWO,
        COMBAT_RESULT_2v2 = TWO,
        Combat3V3_2 = TWO,
        CPN_2C2 = TWO,
        Player_Number_2x2 = TWO,
        PLAYER_2 = TWO,
        CPNM_THREE = THREE,
        Mode_3V3 = THREE,
        PlayerNumber_3V3 = THREE,
        ThreePlayervThreePlayer = THREE,
        BATTLE_TYPE_3V3 = THREE,
        Room_3v3 = THREE,
        COMBAT_RESULT_3v3 = THREE,
        ThreeVersusThree = THREE,
        Three = THREE,
        CPN_3C3 = THREE,
        CPN_3 = THREE,
        CPN_6 = THREE,
        Combat5V5 = FIVE,
        Player_Number_5x5 = FIVE,
        CPN_5 = FIVE,
        CPN_10 = FIVE,
    }
}
