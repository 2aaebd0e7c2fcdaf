// Stand-in for the game's server: the hall jobs of the game server, registered in one place.
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        private void RegisterHall()
        {
            RegisterMatch();
        }

        /// <summary>The player's socket logged in: friends see them on line.</summary>
        private void PlayerEntered(Player p)
        {
        }

        /// <summary>The player's socket closed: friends see them off line, rooms and groups drop them.</summary>
        private void PlayerLeft(Player p)
        {
        }
    }
}
