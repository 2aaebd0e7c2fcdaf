// Stand-in for the game's server: the computer's side of a level against the computer (main 19).
namespace GameServer.Game
{
    public partial class GameServer
    {
        /// <summary>The char id of the computer's player in a level's team list (team 2); no account has it.</summary>
        public const int COMPUTER_CHAR = -1;
        /// <summary>The name the computer's player shows on the loading screen.</summary>
        public const string COMPUTER_NAME = "Computer";
        /// <summary>The hero the computer plays: the client runs it by the hero's behaviour tree.</summary>
        public const int COMPUTER_HERO = 212;
    }
}
