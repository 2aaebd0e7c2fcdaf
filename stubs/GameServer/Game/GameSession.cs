// Stand-in for the game's server: what the game server keeps for one logged-in socket.
using GameServer.State;

namespace GameServer.Game
{
    public class GameSession
    {
        public Account Account;
        /// <summary>Null until the account has a character on this server.</summary>
        public Player Player;
        /// <summary>The client is older than the server allows: only the forced update is answered.</summary>
        public bool Outdated;
        public string Version;
    }
}
