namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Ids in the UIString table of battle texts.
    /// </summary>
    public class UI_STRING
    {
        // surrender vote: the text of the player who started the vote
        public const int COMBAT_CAPITULATE_STARTER_CONTENT = 5101;
        // surrender vote: the text while waiting for the team's votes
        public const int COMBAT_CAPITULATE_WAITING_CONTENT = 5102;
    }
}
