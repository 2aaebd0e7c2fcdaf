namespace xGameData.PublicEnum
{
    /// <summary>
    /// Action states as an actor's state machine numbers them: attacks and skills run from
    /// ATTACK to SKILL_6 (skill i is 6 + i - 1).
    /// </summary>
    public enum ACTION_STATUS
    {
        IDLE = 0,
        JUMP = 2,
        ATTACK = 5,
        SKILL_6 = 11,
        DEATH = 33,
    }
}
