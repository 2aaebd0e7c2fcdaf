namespace selneRo.Project.Assets.Scripts.DataManager.Combat
{
    /// <summary>
    /// How a side was put together for a match (matched alone, as a formed team, in a room, with
    /// robots ...). DEFAULT is 0. Together with CombatMapMode it picks the server's match type.
    /// CTM_AdvancedMatch_3V3 is the last value, so the league-result check "at or above it" is
    /// false for every other mode.
    /// </summary>
    public enum CombatTeamMode
    {
        DEFAULT = 0,
        FORMATION,
        ROOM,
        RANK,
        ROBOT_RANDOM,
        ROBOT_MATCH,
        ROBOT_FORMATION,
        WCA,
        FPL,
        NEST,
        GOLD,
        FREE,
        CORPS_FORMATION,
        CTM_2,
        CTM_Custom = 15,
        CTM_Friend,
        CTM_MOREVSMORE,
        CTM_ONEVSMORE,
        CTM_OneVsOne,
        CTM_RANDOM_TEST,
        CombatTeamMode_1v1_NO = 23,
        ModePVP_1V1,
        ModePVP_1V1_PVE,
        ModePVP_2V2_PVE,
        ModePVP_3V3,
        RaceTmp,
        RoomModeTeam,
        Single = 31,
        Team,
        CTM_AdvancedMatch_3V3,
        // The mode panel's names of the team modes GetRemoteMode reads: a match alone, a room.
        CTM_3V3 = DEFAULT,
        CTM_ROOM = ROOM,
        // the team-up screens' name of a team formed by invitation
        SendAndWait = FORMATION,
        CTM_THREE = FORMATION,
    }
}
