namespace selneRo.Project.Assets.Scripts.GameLogic.Helper
{
    /// <summary>
    /// The two fighting teams: the player's (1) and the enemy (2).
    /// </summary>
    public enum ETeamID
    {
        PLAYER_SELF = 1,
        PLAYER_ENEMY = 2,
    }
}
