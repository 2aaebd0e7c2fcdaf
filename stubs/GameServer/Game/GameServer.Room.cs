// Stand-in for the game's server: custom rooms (room 29: 101-111, and the older 1-10).
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        private void RegisterRoom()
        {
            On(29, 101, "RefreshRoomList", RoomList);
            On(29, 102, "SearchRoom", SearchRoom);
            On(29, 103, "CreateRoom", CreateRoom);
            On(29, 104, "JoinRoom", JoinRoom);
            On(29, 105, "InviteFriend", (c, r) => InviteToRoom(c, r.Int(), 105));
            On(29, 107, "ReadyState", RoomReady);
            On(29, 108, "QuitRoom", (c, r) => QuitRoom(c, r.Int()));
            On(29, 110, "ChangePosition", ChangeSeat);
            On(29, 111, "StartGame", (c, r) => StartRoom(c, 111));
            // The older room commands work on the same rooms.
            On(29, 1, "RequestCreateRoom", (c, r) => { r.Int(); return CreateRoomOf(c, 1, "room", string.Empty, true); });
            On(29, 2, "RequestInviteFriend", (c, r) => { r.Int(); return InviteToRoom(c, r.Int(), 2); });
            On(29, 3, "RequestQuitRoom", (c, r) => { r.Int(); int m = r.Int(); Player p = P(c); return p == null ? "refused: no character" : QuitRoom(c, m == 0 ? p.CharId : m, true); });
            On(29, 4, "RequestJoinRoom", (c, r) => JoinRoomOf(c, r.Int(), string.Empty, true));
            On(29, 5, "RequstRoomReady", (c, r) => { r.Byte(); return RoomReady(c, r); });
            On(29, 6, "RequestOpRoomPos", (c, r) => { int pos = r.Byte(); int op = r.Byte(); c.Send(29, 6, new PacketWriter().Byte(pos).Byte(op)); return "seat " + pos + " set to " + op; });
            On(29, 8, "RequestChangePos", (c, r) => { r.Int(); int src = r.Byte(); int dst = r.Byte(); return ChangeSeatTo(c, dst < 5 ? 1 : 2, Room.SeatCodes[dst % 5], true, src); });
            On(29, 10, "RequestStartGame", (c, r) => { r.Int(); return StartRoom(c, 10); });
            // Watching (OB): the running battles are listed; no battle is recorded for replay here.
            On(29, 201, "OBGameList", ObGames);
            On(29, 203, "OBRoomSearch", (c, r) => "battle search '" + r.BString() + "': see the battle list");
            On(29, 204, "OBRequestRecord", (c, r) => { int t = r.Byte(); c.Send(29, 204, new PacketWriter().Byte(t).Short(0)); return "no recorded battles"; });
            On(29, 205, "OBSearchRecord", (c, r) => { r.Int(); return "record search '" + r.BString() + "': no recorded battles"; });
            On(29, 206, "OBRecordVersion", (c, r) => { c.Send(29, 206, new PacketWriter().Int(0).Int(0).Short(0)); return "no replay servers"; });
            On(29, 207, "OBRecordWatch", (c, r) => { int id = r.Int(); c.Send(29, 207, new PacketWriter().Byte(1).Int(id).BString(string.Empty)); return "refused: no record " + id; });
            On(29, 208, "OBSearchRecordByID", (c, r) => "record " + r.Int() + ": no recorded battles");
            On(29, 209, "OBTourmentReq", (c, r) => { int t = r.Byte(); int step = r.Int(); c.Send(29, 209, new PacketWriter().Byte(t).Int(step).Short(0)); return "no tournament"; });
            On(29, 210, "OBTourmentReqStep", (c, r) => { int t = r.Byte(); c.Send(29, 210, new PacketWriter().Byte(t).Short(0).Int(World.Now())); return "no tournament steps"; });
            On(29, 211, "OBGetRecordByID", (c, r) => { r.Int(); int id = r.Int(); c.Send(29, 211, new PacketWriter().Byte(1)); return "refused: battle " + id + " was not recorded"; });
            On(29, 212, "OBReqQuitLook", (c, r) => "stopped watching " + r.Int());
        }

        private string ObGames(Connection c, PacketReader r)
        {
            int type = r.Byte();
            List<CombatMatch> live = new List<CombatMatch>();
            foreach (CombatMatch m in W.Combats.Values)
            {
                if (!m.Pve && m.State == CombatMatch.Phase.Fighting) live.Add(m);
            }
            PacketWriter w = new PacketWriter().Byte(type).Short(live.Count);
            foreach (CombatMatch m in live)
            {
                Player p = W.GetPlayer(m.CharId);
                w.Int(1).Int(m.Id).Int(World.Now() - m.StartTime).Int(m.CombatMod).Int(mCfg.CombatPort).Int(0).BString("127.0.0.1");
                w.Int(m.BuildingsLost[CombatMatch.EnemyTeam]).Int(m.BuildingsLost[CombatMatch.PlayerTeam]);
                w.Short(1).Int(p.ServerId).Int(p.CharId).Int(p.Head).Int(p.HeadFrame).BString(p.Name).Int(m.HeroId).BString(string.Empty).Int(0).Int(0).Int(0);
                w.Short(0);
            }
            c.Send(29, 201, w);
            return live.Count + " battles running";
        }

        private Room RoomOf(Player p)
        {
            Room room;
            W.Rooms.TryGetValue(p.RoomId, out room);
            return room;
        }

        private string RoomList(Connection c, PacketReader r)
        {
            int type = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<Room> list = new List<Room>();
            foreach (Room room in W.Rooms.Values)
            {
                // Type 1 lists the rooms of friends only.
                if (type == 1 && !p.Friends.Contains(room.HostId)) continue;
                list.Add(room);
            }
            PacketWriter w = new PacketWriter().Byte(type).Short(list.Count);
            foreach (Room room in list)
            {
                w.Int(room.Id).BString(room.Name).Byte(room.Mode).Byte(0).Byte(room.Password.Length > 0 ? 1 : 0).Byte(room.Members().Count).Byte(0);
            }
            c.Send(29, 101, w);
            return list.Count + " rooms";
        }

        private string SearchRoom(Connection c, PacketReader r)
        {
            int id = r.Int();
            Room room;
            if (!W.Rooms.TryGetValue(id, out room))
            {
                // SearchRoomRev has no "not found": the client joins (or asks the password of) any room it names
                SendError(c, ERR_NOT_FOUND);
                return "no room " + id;
            }
            c.Send(29, 102, new PacketWriter().Int(id).Byte(room.Password.Length > 0 ? 1 : 0));
            return "room " + id + " found";
        }

        private string CreateRoom(Connection c, PacketReader r)
        {
            int mode = r.Byte();
            string name = r.BString();
            string password = r.BString();
            return CreateRoomOf(c, mode, name, password, false);
        }

        private string CreateRoomOf(Connection c, int mode, string name, string password, bool old)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (RoomOf(p) != null)
            {
                SendError(c, ERR_STATE);
                return "refused: already in room " + p.RoomId;
            }
            Room room = new Room { Id = W.NextId(), HostId = p.CharId, Mode = mode, Name = name.Length > 0 ? name : p.Name + "'s room", Password = password ?? string.Empty };
            int team, code;
            room.Seat(p.CharId, out team, out code);
            room.Ready.Add(p.CharId);
            W.Rooms[room.Id] = room;
            p.RoomId = room.Id;
            if (old)
            {
                c.Send(29, 1, new PacketWriter().Int(room.Id));
            }
            else
            {
                c.Send(29, 103, new PacketWriter().Int(room.Id).Byte(0).Byte(0));
                c.Send(29, 109, SeatUpdate(room, team, code));
            }
            return p.Name + " opens room " + room.Id + " '" + room.Name + "' (" + mode + " a side)";
        }

        private PacketWriter SeatUpdate(Room room, int team, int code)
        {
            PacketWriter w = new PacketWriter().Byte(team).Byte(code);
            int id;
            Player m = room.Seats[team].TryGetValue(code, out id) ? W.GetPlayer(id) : null;
            w.Byte(m != null ? 1 : 0);
            if (m != null)
            {
                w.Int(m.CharId).BString(m.Name).Short(m.ServerId).Int(m.Head).Int(m.HeadFrame).Int(0).Short(0).Int(m.Country);
            }
            return w;
        }

        private void ToRoom(Room room, int cmd, int sub, PacketWriter w, int except)
        {
            foreach (int id in room.Members())
            {
                Player m = W.GetPlayer(id);
                if (id != except && m != null && m.Online) m.Game.Send(cmd, sub, w);
            }
        }

        private string JoinRoom(Connection c, PacketReader r)
        {
            int id = r.Int();
            r.Byte();
            r.Byte();
            r.Byte();
            string password = r.BString();
            return JoinRoomOf(c, id, password, false);
        }

        private string JoinRoomOf(Connection c, int id, string password, bool old)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Room room;
            string why = null;
            if (!W.Rooms.TryGetValue(id, out room)) why = "no room " + id;
            else if (room.Password.Length > 0 && room.Password != password && !p.Friends.Contains(room.HostId)) why = "wrong password";
            else if (RoomOf(p) != null && p.RoomId != id) why = "already in room " + p.RoomId;
            int team = 0, code = 0;
            if (why == null && !room.SeatOf(p.CharId, out team, out code) && !room.Seat(p.CharId, out team, out code)) why = "room full";
            if (why != null)
            {
                if (old) SendError(c, ERR_STATE);
                else c.Send(29, 104, new PacketWriter().Int(0));
                return "refused: " + why;
            }
            p.RoomId = id;
            if (old)
            {
                c.Send(29, 4, OldRoomInfo(room));
                ToRoom(room, 29, 7, OldRoomInfo(room), p.CharId);
            }
            else
            {
                PacketWriter w = new PacketWriter().Int(room.Id).Int(room.HostId).Byte(room.Mode).Byte(0).BString(room.Name);
                List<int> members = room.Members();
                w.Byte(members.Count);
                foreach (int mid in members)
                {
                    Player m = W.GetPlayer(mid);
                    int t, s;
                    room.SeatOf(mid, out t, out s);
                    w.Byte(t).Byte(s).Int(m.CharId).BString(m.Name).Short(m.ServerId).Int(m.Head).Int(m.HeadFrame).Byte(room.Ready.Contains(mid) ? 1 : 0).Int(0).Short(0).Int(m.Country);
                }
                w.Byte(0);
                c.Send(29, 104, w);
                ToRoom(room, 29, 109, SeatUpdate(room, team, code), p.CharId);
            }
            return p.Name + " joins room " + id + " (team " + team + ")";
        }

        /// <summary>NotifyJoinRoomRev of the older path: seat bits, then the members.</summary>
        private PacketWriter OldRoomInfo(Room room)
        {
            List<int> members = room.Members();
            int bits = 0;
            for (int i = 0; i < 4; i++)
            {
                bool has = i < members.Count;
                bool ready = has && room.Ready.Contains(members[i]);
                bits |= (1 | (has ? 2 : 0) | (ready ? 4 : 0)) << (i * 4);
            }
            PacketWriter w = new PacketWriter().Int(room.Id).Short(bits).Byte(0).Byte(System.Math.Min(4, members.Count));
            for (int i = 0; i < members.Count && i < 4; i++)
            {
                Player m = W.GetPlayer(members[i]);
                w.Byte(i).Int(m.CharId).Byte(0).BString(m.Name);
            }
            return w;
        }

        private string InviteToRoom(Connection c, int friendId, int sub)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Room room = RoomOf(p);
            Player f = W.GetPlayer(friendId);
            int result = 0;
            if (room == null) result = ERR_STATE;
            else if (f == null || !f.Online) result = ERR_NOT_FOUND;
            if (sub == 2)
            {
                c.Send(29, 2, result == 0 ? new PacketWriter().Byte(0).Int(room.Id).BString(f.Name) : new PacketWriter().Byte(1).Int(result));
            }
            else
            {
                c.Send(29, 105, new PacketWriter().Int(result).Int(friendId));
            }
            if (result != 0) return "refused: " + (room == null ? "not in a room" : friendId + " is not on line");
            f.Game.Send(29, 106, new PacketWriter().Int(room.Id).Int(p.Honor).Int(p.CharId).BString(p.Name).Int(p.Head).Byte(room.Mode).Int(p.HeadFrame).BString(room.Password));
            return p.Name + " invites " + f.Name + " to room " + room.Id;
        }

        private string RoomReady(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Room room = RoomOf(p);
            int team, code;
            if (room == null || !room.SeatOf(p.CharId, out team, out code)) return "refused: not in a room";
            bool ready = !room.Ready.Remove(p.CharId);
            if (ready) room.Ready.Add(p.CharId);
            ToRoom(room, 29, 107, new PacketWriter().Byte(team).Byte(code), -1);
            return p.Name + (ready ? " is ready" : " is not ready");
        }

        private string QuitRoom(Connection c, int who, bool old = false)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Room room = RoomOf(p);
            if (room == null) return "refused: not in a room";
            if (who != p.CharId && room.HostId != p.CharId)
            {
                SendError(c, ERR_STATE);
                return "refused: only the host may put others out";
            }
            return LeaveRoom(room, who, old, who == p.CharId ? "leaves" : "is put out by the host");
        }

        private string LeaveRoom(Room room, int who, bool old, string how)
        {
            Player m = W.GetPlayer(who);
            int team, code;
            if (!room.SeatOf(who, out team, out code)) return "refused: " + who + " is not in room " + room.Id;
            room.Seats[team].Remove(code);
            room.Ready.Remove(who);
            if (m != null)
            {
                m.RoomId = 0;
                if (m.Online) m.Game.Send(29, old ? 3 : 108, old ? new PacketWriter().Int(room.Id) : null);
            }
            List<int> left = room.Members();
            if (left.Count == 0)
            {
                W.Rooms.Remove(room.Id);
                return (m != null ? m.Name : who.ToString()) + " " + how + "; room " + room.Id + " closed";
            }
            if (room.HostId == who)
            {
                room.HostId = left[0];
                room.Ready.Add(left[0]);
            }
            ToRoom(room, 29, old ? 7 : 109, old ? OldRoomInfo(room) : SeatUpdate(room, team, code), -1);
            return (m != null ? m.Name : who.ToString()) + " " + how + " room " + room.Id + ", host is " + room.HostId;
        }

        private string ChangeSeat(Connection c, PacketReader r)
        {
            int team = r.Byte();
            int code = r.Byte();
            return ChangeSeatTo(c, team, code, false, 0);
        }

        private string ChangeSeatTo(Connection c, int team, int code, bool old, int oldSrc)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Room room = RoomOf(p);
            int st, sc;
            if (room == null || !room.SeatOf(p.CharId, out st, out sc)) return "refused: not in a room";
            int idx = System.Array.IndexOf(Room.SeatCodes, code);
            if (!room.Seats.ContainsKey(team) || idx < 0 || idx >= room.SeatsPerTeam || room.Seats[team].ContainsKey(code))
            {
                SendError(c, ERR_STATE);
                return "refused: seat " + team + "/" + code + " is not free";
            }
            room.Seats[st].Remove(sc);
            room.Seats[team][code] = p.CharId;
            if (old)
            {
                ToRoom(room, 29, 8, new PacketWriter().Byte(oldSrc).Byte((team - 1) * 5 + idx), -1);
            }
            else
            {
                ToRoom(room, 29, 110, new PacketWriter().Byte(st).Byte(sc).Byte(team).Byte(code), -1);
            }
            return p.Name + " moves to team " + team + " seat " + code;
        }

        /// <summary>
        /// The host starts: every member must be ready; each gets the start notice and is queued
        /// into a battle of the room's mode.
        /// </summary>
        private string StartRoom(Connection c, int sub)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Room room = RoomOf(p);
            if (room == null || room.HostId != p.CharId)
            {
                SendError(c, ERR_STATE);
                return "refused: only the host starts";
            }
            List<int> members = room.Members();
            foreach (int id in members)
            {
                if (!room.Ready.Contains(id))
                {
                    SendError(c, ERR_STATE);
                    return "refused: " + W.GetPlayer(id).Name + " is not ready";
                }
            }
            ToRoom(room, 29, sub, null, -1);
            // Each member plays on its room team; the room's one combat is opened for a member of team 1 (listed first),
            // as the match type of a room of its mode (RemoteCombatMode.PVP_ROOM_1V1, 21, PVP_ROOM_2V2, PVP_ROOM_3V3).
            List<Player> players = new List<Player>();
            List<int> teams = new List<int>();
            foreach (int id in members)
            {
                int team, code;
                room.SeatOf(id, out team, out code);
                int at = team == CombatMatch.PlayerTeam ? 0 : players.Count;
                players.Insert(at, W.GetPlayer(id));
                teams.Insert(at, team);
            }
            return "room " + room.Id + " starts with " + members.Count + " players: " + JoinTogether(players, teams, 20 + room.Mode, 1, room.Mode, "room " + room.Id);
        }
    }
}
