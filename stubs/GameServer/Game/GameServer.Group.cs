// Stand-in for the game's server: teaming up in the hall (pvp-group 34).
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        private void RegisterGroup()
        {
            On(34, 1, "RequestGroupInvite", GroupInvite);
            On(34, 3, "RequestResponseInvite", GroupAnswer);
            On(34, 4, "RequestExitGroup", (c, r) => { Player p = P(c); return p == null ? "refused: no character" : LeaveGroup(p, "leaves"); });
            On(34, 5, "RequestGroupReady", GroupReady);
            On(34, 6, "RequestGroupStart", GroupStart);
            On(34, 7, "RequestGroupKick", GroupKick);
            On(34, 8, "RequestGroupExitMatch", GroupExitMatch);
            On(34, 20, "RequestGroupCancelGoOnMatch", (c, r) => "the team does not match on");
        }

        private Group GroupOf(Player p)
        {
            Group g;
            W.Groups.TryGetValue(p.GroupId, out g);
            return g;
        }

        private void ToGroup(Group g, int sub, PacketWriter w)
        {
            foreach (int id in g.Members)
            {
                Player m = W.GetPlayer(id);
                if (m != null && m.Online) m.Game.Send(34, sub, w);
            }
        }

        /// <summary>
        /// 34/10 NotifyInTeamPlayerInfo: the client places each one in a new slot of its team view, where the
        /// leader fills the slots of those who accept from 34/3 and a member puts the leader (who invited it)
        /// in slot 0; so a member hears of the other members and they of it, never the leader, never oneself.
        /// With joined null every member hears of every other member.
        /// </summary>
        private void SendGroupMembers(Group g, Player joined)
        {
            foreach (int to in g.Members)
            {
                Player t = W.GetPlayer(to);
                if (to == g.LeaderId || t == null || !t.Online) continue;
                foreach (int id in g.Members)
                {
                    if (id == to || id == g.LeaderId || (joined != null && to != joined.CharId && id != joined.CharId)) continue;
                    Player m = W.GetPlayer(id);
                    t.Game.Send(34, 10, new PacketWriter().Int(m.CharId).Short(m.ServerId).Int(m.Honor).Int(g.CombatType).BString(m.Name).Int(m.Head)
                        .Byte(g.Ready.Contains(id) ? 1 : 0).Int(m.HeadFrame).Int(0).Short(0).Int(m.Country));
                }
            }
        }

        private string GroupInvite(Connection c, PacketReader r)
        {
            int friendId = r.Int();
            int combatType = r.Int();
            r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Player f = W.GetPlayer(friendId);
            Group g = GroupOf(p);
            int result = 0;
            if (f == null || !f.Online) result = ERR_NOT_FOUND;
            else if (f.GroupId != 0) result = ERR_STATE;
            else if (g != null && (g.LeaderId != p.CharId || g.Members.Count >= Group.MAX)) result = ERR_LIMIT;
            c.Send(34, 1, new PacketWriter().Int(result).Int(friendId));
            if (result != 0) return "refused: cannot invite " + friendId + " (" + result + ")";
            if (g == null)
            {
                g = new Group { Id = W.NextId(), LeaderId = p.CharId, CombatType = combatType };
                g.Members.Add(p.CharId);
                g.Ready.Add(p.CharId);
                W.Groups[g.Id] = g;
                p.GroupId = g.Id;
            }
            g.CombatType = combatType;
            g.Invited.Add(friendId);
            f.Game.Send(34, 2, new PacketWriter().Int(g.Id).Int(p.Honor).Int(p.CharId).Int(Level(p)).BString(p.Name).Int(p.Head).Int(combatType).Int(p.HeadFrame));
            return p.Name + " invites " + f.Name + " to team " + g.Id;
        }

        private string GroupAnswer(Connection c, PacketReader r)
        {
            int teamId = r.Int();
            int agree = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Group g;
            if (!W.Groups.TryGetValue(teamId, out g) || !g.Invited.Remove(p.CharId))
            {
                c.Send(34, 3, new PacketWriter().Int(agree).Int(p.CharId).Short(p.ServerId).Int(ERR_NOT_FOUND));
                return "refused: no invitation to team " + teamId;
            }
            // a team that already matches (its leader started) takes no late member
            int error = agree == 1 && (p.GroupId != 0 || g.Members.Count >= Group.MAX || W.GetPlayer(g.LeaderId).CombatId != 0) ? ERR_STATE : 0;
            PacketWriter w = new PacketWriter().Int(agree).Int(p.CharId).Short(p.ServerId).Int(error);
            c.Send(34, 3, w);
            if (error == 0) ToGroup(g, 3, w);
            if (agree != 1 || error != 0)
            {
                return p.Name + (error != 0 ? " cannot join" : " turns down") + " team " + teamId;
            }
            g.Members.Add(p.CharId);
            p.GroupId = g.Id;
            SendGroupMembers(g, p);
            return p.Name + " joins team " + g.Id + " (" + g.Members.Count + " members)";
        }

        /// <summary>A member leaves (or drops off line): everyone is told; an empty or one-man team ends.</summary>
        private string LeaveGroup(Player p, string how)
        {
            Group g = GroupOf(p);
            if (g == null) return "not in a team";
            ToGroup(g, 4, new PacketWriter().Int(p.CharId));
            g.Members.Remove(p.CharId);
            g.Ready.Remove(p.CharId);
            p.GroupId = 0;
            string done = p.Name + " " + how + " team " + g.Id;
            if (g.Members.Count <= 1)
            {
                foreach (int id in g.Members)
                {
                    Player m = W.GetPlayer(id);
                    if (m != null)
                    {
                        m.GroupId = 0;
                        if (m.Online) m.Game.Send(34, 4, new PacketWriter().Int(m.CharId));
                    }
                }
                W.Groups.Remove(g.Id);
                return done + "; the team ends";
            }
            if (g.LeaderId == p.CharId)
            {
                g.LeaderId = g.Members[0];
                g.Ready.Add(g.LeaderId);
                SendGroupMembers(g, null);
            }
            return done;
        }

        private string GroupReady(Connection c, PacketReader r)
        {
            r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Group g = GroupOf(p);
            if (g == null)
            {
                c.Send(34, 5, new PacketWriter().Byte(0));
                return "refused: not in a team";
            }
            bool ready = !g.Ready.Remove(p.CharId);
            if (ready) g.Ready.Add(p.CharId);
            ToGroup(g, 5, new PacketWriter().Byte(1).Int(p.CharId));
            return p.Name + (ready ? " is ready" : " is not ready");
        }

        private string GroupStart(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Group g = GroupOf(p);
            int result = 0;
            if (g == null || g.LeaderId != p.CharId) result = ERR_STATE;
            else if (g.Ready.Count < g.Members.Count) result = ERR_LIMIT;
            if (result != 0)
            {
                c.Send(34, 6, new PacketWriter().Int(result));
                return "refused: " + (result == ERR_STATE ? "only the team leader starts" : "not everyone is ready");
            }
            ToGroup(g, 6, new PacketWriter().Int(0).Int((int)MATCH_SECONDS));
            List<Player> members = new List<Player>();
            List<int> teams = new List<int>();
            foreach (int id in g.Members)
            {
                members.Add(W.GetPlayer(id));
                teams.Add(CombatMatch.PlayerTeam);
            }
            return "team " + g.Id + " of " + g.Members.Count + " starts matching: " + JoinTogether(members, teams, g.CombatType, 1, g.Members.Count, "team " + g.Id);
        }

        private string GroupKick(Connection c, PacketReader r)
        {
            int kick = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Group g = GroupOf(p);
            if (g == null || g.LeaderId != p.CharId || kick == p.CharId || !g.Members.Contains(kick))
            {
                c.Send(34, 7, new PacketWriter().Int(ERR_STATE));
                return "refused: cannot put " + kick + " out";
            }
            ToGroup(g, 7, new PacketWriter().Int(0).Int(kick));
            Player k = W.GetPlayer(kick);
            g.Members.Remove(kick);
            g.Ready.Remove(kick);
            k.GroupId = 0;
            return k.Name + " put out of team " + g.Id;
        }

        private string GroupExitMatch(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Group g = GroupOf(p);
            if (g == null)
            {
                c.Send(34, 8, new PacketWriter().Int(ERR_STATE));
                return "refused: not in a team";
            }
            foreach (int id in g.Members)
            {
                Player m = W.GetPlayer(id);
                CombatMatch match;
                if (m != null && W.Combats.TryGetValue(m.CombatId, out match) && match.State == CombatMatch.Phase.Matching)
                {
                    EndMatch(match);
                }
            }
            ToGroup(g, 8, new PacketWriter().Int(0).Int(p.CharId));
            return "team " + g.Id + " leaves the queue";
        }
    }
}
