// Stand-in for the game's server: the hall's request handlers of the game server, registered in one place.
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        private void RegisterHall()
        {
            RegisterMatch();
            RegisterStore();
            RegisterPlayer();
            RegisterGems();
            RegisterSocial();
            RegisterRoom();
            RegisterGroup();
            RegisterCorps();
            RegisterRank();
            RegisterActivity();
        }

        /// <summary>Tells the player's friends about a new name (social 14).</summary>
        private void NotifyFriendsOfName(Player p, string old)
        {
            foreach (int id in p.Friends)
            {
                Player f = W.GetPlayer(id);
                if (f != null && f.Online)
                {
                    f.Game.Send(26, 14, new PacketWriter().Int(p.CharId).Short(p.ServerId).BString(p.Name).Short(0).Short(0));
                }
            }
        }

        /// <summary>26/10 NotifyFriendStateRev of one player to each of their friends on line.</summary>
        private void NotifyFriendsOfState(Player p)
        {
            foreach (int id in p.Friends)
            {
                Player f = W.GetPlayer(id);
                if (f != null && f.Online)
                {
                    f.Game.Send(26, 10, new PacketWriter().Short(1).Int(p.CharId).Byte(Status(p)));
                }
            }
        }

        /// <summary>The player's socket logged in: friends see them on line, messages left for them arrive.</summary>
        private void PlayerEntered(Player p)
        {
            // CombatServerPingListRev: the combat servers the client pings (answered on 1/121); this one's own
            p.Game.Send(1, 121, new PacketWriter().Short(1).Short(1).BString("127.0.0.1"));
            NotifyFriendsOfState(p);
            if (p.Unread.Count > 0)
            {
                PacketWriter w = new PacketWriter().Short(p.Unread.Count);
                foreach (object[] u in p.Unread)
                {
                    Player from = W.GetPlayer((int)u[0]);
                    w.Int((int)u[0]).Short(from != null ? from.ServerId : 0).Byte(1).Int((int)u[1]).BString((string)u[2]);
                }
                p.Game.Send(1, 81, w);
                p.Unread.Clear();
            }
        }

        /// <summary>The player's socket closed: friends see them off line, rooms and groups drop them.</summary>
        private void PlayerLeft(Player p)
        {
            NotifyFriendsOfState(p);
            Room room = RoomOf(p);
            if (room != null)
            {
                Log.Line(Name, LeaveRoom(room, p.CharId, false, "went off line and left"));
            }
            LeaveGroup(p, "went off line");
            CombatMatch m;
            if (W.Combats.TryGetValue(p.CombatId, out m) && m.State == CombatMatch.Phase.Matching)
            {
                EndMatch(m);
                Log.Line(Name, "match " + m.Id + " of " + p.Name + " dropped: off line");
            }
        }
    }
}
