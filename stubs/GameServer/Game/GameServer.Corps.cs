// Stand-in for the game's server: corps (guilds, corps 35) and the corps league, which has no season here.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        public const int CORPS_PRICE_GOLD = 10000;
        public const int CORPS_PRICE_CREDIT = 100;

        private void RegisterCorps()
        {
            On(35, 1, "ReqCreateCorps", CreateCorps);
            On(35, 2, "ReqCorpsBaseInfo", (c, r) => CorpsInfoOf(c, r.Int()));
            On(35, 3, "ReqCorpsMemberList", (c, r) => CorpsMembers(c, r.Int()));
            On(35, 4, "ReqCorpsList", (c, r) => CorpsPage(c, r.Int(), 4));
            On(35, 26, "ReqCorpsRankList", (c, r) => CorpsPage(c, r.Int(), 26));
            On(35, 5, "ReqJoinCorps", JoinCorps);
            On(35, 6, "SearchCorps", SearchCorps);
            On(35, 7, "ReqUploadIcon", CorpsIcon);
            On(35, 8, "ModifyMemberStatus", ModifyMember);
            On(35, 9, "ModifyCorpsInfo", ModifyCorps);
            On(35, 10, "KickMember", KickMember);
            On(35, 11, "RequestLeaveCorps", LeaveCorps);
            On(35, 17, "RequestDisbandCorps", DisbandCorps);
            On(35, 18, "RequestJoinApplyList", CorpsApplies);
            On(35, 20, "ReadCorpsApply", (c, r) => "request of " + r.Int() + " seen");
            On(35, 21, "DealCorpsApply", DealApply);
            On(35, 22, "InviteJoinCorps", InviteCorps);
            On(35, 25, "DealCorpsInvite", DealInvite);
            On(35, 40, "RecommendCorps", RecommendCorps);
            On(1, 128, "GetCorpsInviteList", CorpsInviteList);
            // The corps league: no season is running, so the lists are empty and entries refused.
            On(35, 27, "GetLeagueConfigInfo", (c, r) => { c.Send(35, 27, new PacketWriter().Short(0)); return "no league season"; });
            On(35, 28, "FindCorpsLeagueInfo", (c, r) => { c.Send(35, 28, new PacketWriter().Int(r.Int())); return "no league season"; });
            On(35, 29, "CheckingLeague", (c, r) => { r.Int(); c.Send(35, 29, new PacketWriter().Int(ERR_STATE)); return "refused: no league season"; });
            On(35, 30, "LeagueSetMatchPlayer", (c, r) => { SendCorpsError(c); return "refused: no league season"; });
            On(35, 32, "LeagueDealInviteMatch", (c, r) => { r.Int(); r.Byte(); c.Send(35, 32, new PacketWriter().Int(ERR_STATE)); return "refused: no league season"; });
            On(35, 34, "LeagueRequestMatch", (c, r) => { r.Int(); c.Send(35, 34, new PacketWriter().Int(ERR_STATE)); return "refused: no league season"; });
            On(35, 36, "LeagueSearchMatchPlayerState", (c, r) => { SendCorpsError(c); return "refused: no league season"; });
            On(35, 37, "FindCorpsLeagueRankInfo", (c, r) => { int id = r.Int(); c.Send(35, 37, new PacketWriter().Int(id).Short(0)); return "no league ranks"; });
            On(35, 38, "FindCorpsIdToLeagueRank", (c, r) => { int id = r.Int(); int corps = r.Int(); c.Send(35, 38, new PacketWriter().Int(id).Int(corps).Int(0).Short(0).BString(string.Empty).Int(0).Int(0).Int(0).Int(0)); return "corps " + corps + " has no league rank"; });
            On(35, 41, "ReqBJLeagueCorps", (c, r) => { c.Send(35, 41, new PacketWriter().Short(0)); return "no streamer corps"; });
            On(35, 42, "ReqCaptainSignUp", (c, r) => { r.Int(); c.Send(35, 42, new PacketWriter().Int(ERR_STATE)); return "refused: no league season"; });
            On(35, 44, "ReqPublishLeagueCorps", (c, r) => { r.Int(); r.Int(); c.Send(35, 44, new PacketWriter().Int(ERR_STATE)); return "refused: no league season"; });
            On(35, 45, "ReqPublishedLeagueCorpsList", (c, r) => { c.Send(35, 45, new PacketWriter().Int(r.Int()).Byte(0)); return "no published corps"; });
            On(31, 52, "ReqLeagueRank", (c, r) => { int t = r.Int(); c.Send(31, 52, new PacketWriter().Int(t).Short(0)); return "no league ranks"; });
        }

        private static void SendCorpsError(Connection c)
        {
            c.Send(35, 99, new PacketWriter().Int(ERR_STATE));
        }

        private Corps CorpsOf(Player p)
        {
            Corps k;
            W.Corps.TryGetValue(p.CorpsId, out k);
            return k;
        }

        private int CorpsRank(Corps k)
        {
            int rank = 1;
            foreach (Corps o in W.Corps.Values)
            {
                if (o.Score > k.Score || (o.Score == k.Score && o.Id < k.Id)) rank++;
            }
            return rank;
        }

        private int ViceCount(Corps k)
        {
            int n = 0;
            foreach (int post in k.Members.Values) if (post == Corps.VICE) n++;
            return n;
        }

        private void WriteCorpsHead(PacketWriter w, Corps k)
        {
            w.Int(k.Id).Int(k.Icon).BString(k.Name).BString(k.Notice).Byte(k.Type).Int(k.MinHonor).Byte(k.Level).Int(k.Score)
                .Byte(k.Members.Count).Byte(k.MaxMembers).Byte(ViceCount(k)).Byte(Corps.MAX_VICE).Short(1);
        }

        private void WriteMember(PacketWriter w, Corps k, Player m)
        {
            int joined;
            k.Joined.TryGetValue(m.CharId, out joined);
            w.Int(m.CharId).Short(m.ServerId).Int(m.Head).Int(m.HeadFrame).Byte(k.Members[m.CharId]).BString(m.Name).Int(m.Honor).Int(joined)
                .Byte(Status(m)).Int(m.Country).Short(0);
        }

        private void ToCorps(Corps k, int sub, PacketWriter w, int except)
        {
            foreach (int id in k.Members.Keys)
            {
                Player m = W.GetPlayer(id);
                if (id != except && m != null && m.Online) m.Game.Send(35, sub, w);
            }
        }

        private string CreateCorps(Connection c, PacketReader r)
        {
            int icon = r.Int();
            string name = r.BString().Trim();
            string desc = r.BString();
            int type = r.Byte();
            int minHonor = r.Int();
            int moneyType = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int currency = moneyType == Catalogue.CREDIT ? Catalogue.CREDIT : Catalogue.GOLD;
            int price = currency == Catalogue.CREDIT ? CORPS_PRICE_CREDIT : CORPS_PRICE_GOLD;
            int result = 0;
            if (p.CorpsId != 0) result = ERR_STATE;
            else if (name.Length == 0 || name.Length > 16) result = ERR_BAD_NAME;
            else if (new List<Corps>(W.Corps.Values).Exists(k => k.Name == name)) result = ERR_NAME_TAKEN;
            else if (Balance(p, currency) < price) result = ERR_NO_MONEY;
            if (result != 0)
            {
                c.Send(35, 1, new PacketWriter().Int(result).Int(0).Short(0).Int(0));
                return "refused: corps '" + name + "' (" + result + ")";
            }
            Pay(p, currency, price);
            Corps corps = new Corps { Id = W.NextId(), Name = name, Notice = desc, Icon = icon, Type = type, MinHonor = minHonor, LeaderId = p.CharId, CreateTime = World.Now() };
            corps.Members[p.CharId] = Corps.LEADER;
            corps.Joined[p.CharId] = World.Now();
            W.Corps[corps.Id] = corps;
            p.CorpsId = corps.Id;
            p.ApplyCorpsId = 0;
            c.Send(35, 1, new PacketWriter().Int(0).Int(corps.Id).Short(p.ServerId).Int(corps.Icon));   // CreateCorpsRev reads a last int as on a refusal
            return p.Name + " founds corps " + corps.Id + " '" + name + "' for " + price + (currency == Catalogue.GOLD ? " gold" : " diamonds");
        }

        private string CorpsInfoOf(Connection c, int id)
        {
            Corps k;
            if (!W.Corps.TryGetValue(id, out k))
            {
                c.Send(35, 2, new PacketWriter().Int(ERR_NOT_FOUND));
                return "no corps " + id;
            }
            PacketWriter w = new PacketWriter().Int(0);
            WriteCorpsHead(w, k);
            w.Int(CorpsRank(k)).BString(string.Empty).Int(0).Int(0);
            c.Send(35, 2, w);
            return "corps " + id + " '" + k.Name + "', " + k.Members.Count + " members";
        }

        private string CorpsMembers(Connection c, int id)
        {
            Corps k;
            if (!W.Corps.TryGetValue(id, out k))
            {
                c.Send(35, 3, new PacketWriter().Int(ERR_NOT_FOUND));
                return "no corps " + id;
            }
            PacketWriter w = new PacketWriter().Int(0).Int(k.Id).Byte(k.Members.Count);
            foreach (int mid in k.Members.Keys) WriteMember(w, k, W.GetPlayer(mid));
            c.Send(35, 3, w);
            return k.Members.Count + " members of corps " + id;
        }

        private string CorpsPage(Connection c, int page, int sub)
        {
            List<Corps> all = new List<Corps>(W.Corps.Values);
            all.Sort((a, b) => CorpsRank(a).CompareTo(CorpsRank(b)));
            const int per = 10;
            int pages = System.Math.Max(1, (all.Count + per - 1) / per);
            page = System.Math.Max(1, System.Math.Min(page, pages));
            List<Corps> list = all.GetRange((page - 1) * per, System.Math.Min(per, all.Count - (page - 1) * per));
            PacketWriter w = new PacketWriter().Int(pages).Int(page).Byte(list.Count);
            foreach (Corps k in list)
            {
                WriteCorpsHead(w, k);
                w.Int(CorpsRank(k));
                if (sub == 26) w.BString(string.Empty);
            }
            c.Send(35, sub, w);
            return list.Count + " corps on page " + page + " of " + pages;
        }

        private string SearchCorps(Connection c, PacketReader r)
        {
            string name = r.BString().Trim();
            Corps found = null;
            foreach (Corps k in W.Corps.Values)
            {
                int id;
                if (k.Name.IndexOf(name, System.StringComparison.OrdinalIgnoreCase) >= 0 || (int.TryParse(name, out id) && id == k.Id)) { found = k; break; }
            }
            if (found == null)
            {
                c.Send(35, 6, new PacketWriter().Int(ERR_NOT_FOUND));
                return "no corps like '" + name + "'";
            }
            PacketWriter w = new PacketWriter().Int(0);
            WriteCorpsHead(w, found);
            w.Int(CorpsRank(found)).BString(string.Empty);
            c.Send(35, 6, w);
            return "found corps " + found.Id + " '" + found.Name + "'";
        }

        private string JoinCorps(Connection c, PacketReader r)
        {
            int id = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k;
            int result = 0;
            if (!W.Corps.TryGetValue(id, out k)) result = ERR_NOT_FOUND;
            else if (p.CorpsId != 0) result = ERR_STATE;
            else if (k.Members.Count >= k.MaxMembers) result = ERR_LIMIT;
            else if (p.Honor < k.MinHonor) result = ERR_LIMIT;
            if (result != 0)
            {
                c.Send(35, 5, new PacketWriter().Int(result));
                return "refused: cannot join corps " + id + " (" + result + ")";
            }
            if (k.Type == 1)
            {
                if (!k.Applies.Contains(p.CharId)) k.Applies.Add(p.CharId);
                p.ApplyCorpsId = id;
                c.Send(35, 5, new PacketWriter().Int(0).Int(id));
                PacketWriter note = new PacketWriter().Int(p.CharId).Short(p.ServerId).BString(p.Name).Int(p.Head).Int(p.HeadFrame).Int(p.Honor).Int(World.Now()).Int(p.Country);
                foreach (var m in k.Members)
                {
                    Player lead = W.GetPlayer(m.Key);
                    if (m.Value != Corps.MEMBER && lead != null && lead.Online) lead.Game.Send(35, 19, note);
                }
                return p.Name + " asks to join corps " + id;
            }
            AddToCorps(k, p);
            c.Send(35, 5, new PacketWriter().Int(0).Int(id));
            return p.Name + " joins corps " + id;
        }

        private void AddToCorps(Corps k, Player p)
        {
            k.Members[p.CharId] = Corps.MEMBER;
            k.Joined[p.CharId] = World.Now();
            k.Applies.Remove(p.CharId);
            k.Invites.Remove(p.CharId);
            p.CorpsId = k.Id;
            p.ApplyCorpsId = 0;
            PacketWriter w = new PacketWriter().Int(k.Id);
            WriteMember(w, k, p);
            ToCorps(k, 13, w, -1);
        }

        private void RemoveFromCorps(Corps k, int charId)
        {
            PacketWriter w = new PacketWriter().Int(k.Id).Int(charId);
            ToCorps(k, 14, w, -1);
            k.Members.Remove(charId);
            k.Joined.Remove(charId);
            Player m = W.GetPlayer(charId);
            if (m != null) m.CorpsId = 0;
        }

        private string CorpsIcon(Connection c, PacketReader r)
        {
            r.Int();
            int len = r.Has(2) ? r.Short() : 0;
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k = CorpsOf(p);
            if (k == null || k.Members[p.CharId] != Corps.LEADER || len <= 0)
            {
                c.Send(35, 7, new PacketWriter().Int(ERR_STATE));
                return "refused: only a corps leader uploads a picture";
            }
            k.Icon = 20000 + k.Id;
            c.Send(35, 7, new PacketWriter().Int(0).Int(k.Icon));
            return "corps " + k.Id + " picture of " + len + " bytes is icon " + k.Icon;
        }

        private string ModifyMember(Connection c, PacketReader r)
        {
            int id = r.Int();
            r.Short();
            int type = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k = CorpsOf(p);
            int post;
            if (k == null || k.Members[p.CharId] != Corps.LEADER || id == p.CharId || !k.Members.TryGetValue(id, out post))
            {
                c.Send(35, 8, new PacketWriter().Int(ERR_STATE));
                return "refused: only the leader changes posts of members";
            }
            int next = type == 1 ? post + 1 : post - 1;
            if (next < Corps.MEMBER || (next == Corps.VICE && type == 1 && ViceCount(k) >= Corps.MAX_VICE))
            {
                c.Send(35, 8, new PacketWriter().Int(ERR_LIMIT));
                return "refused: post change not possible";
            }
            if (next == Corps.LEADER)
            {
                // Raising a vice leader hands over the lead.
                k.Members[p.CharId] = Corps.VICE;
                k.LeaderId = id;
            }
            k.Members[id] = next;
            c.Send(35, 8, new PacketWriter().Int(0).Int(id).Byte(type).Byte(next));
            return "member " + id + " now has post " + next;
        }

        private string ModifyCorps(Connection c, PacketReader r)
        {
            int icon = r.Int();
            string desc = r.BString();
            int type = r.Byte();
            int min = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k = CorpsOf(p);
            if (k == null || k.Members[p.CharId] == Corps.MEMBER)
            {
                c.Send(35, 9, new PacketWriter().Int(ERR_STATE));
                return "refused: only leaders change the corps";
            }
            k.Icon = icon;
            k.Notice = desc;
            k.Type = type;
            k.MinHonor = min;
            c.Send(35, 9, new PacketWriter().Int(0));
            PacketWriter w = new PacketWriter().Int(k.Id).Int(k.Icon).BString(k.Notice).Byte(k.Type).Int(k.MinHonor).Byte(k.Level).Int(k.Score)
                .Byte(k.Members.Count).Byte(k.MaxMembers).Byte(ViceCount(k)).Byte(Corps.MAX_VICE).Int(CorpsRank(k)).BString(string.Empty);
            ToCorps(k, 12, w, -1);
            return "corps " + k.Id + " settings changed";
        }

        private string KickMember(Connection c, PacketReader r)
        {
            int id = r.Int();
            r.Short();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k = CorpsOf(p);
            int post;
            if (k == null || !k.Members.TryGetValue(id, out post) || k.Members[p.CharId] <= post)
            {
                c.Send(35, 10, new PacketWriter().Int(ERR_STATE));
                return "refused: cannot put " + id + " out";
            }
            RemoveFromCorps(k, id);
            c.Send(35, 10, new PacketWriter().Int(0).Int(id));
            return id + " put out of corps " + k.Id;
        }

        private string LeaveCorps(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k = CorpsOf(p);
            if (k == null || (k.LeaderId == p.CharId && k.Members.Count > 1))
            {
                c.Send(35, 11, new PacketWriter().Int(ERR_STATE));
                return "refused: " + (k == null ? "not in a corps" : "the leader hands over or disbands first");
            }
            RemoveFromCorps(k, p.CharId);
            if (k.Members.Count == 0) W.Corps.Remove(k.Id);
            c.Send(35, 11, new PacketWriter().Int(0));
            return p.Name + " leaves corps " + k.Id;
        }

        private string DisbandCorps(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k = CorpsOf(p);
            if (k == null || k.LeaderId != p.CharId)
            {
                c.Send(35, 17, new PacketWriter().Int(ERR_STATE));
                return "refused: only the leader disbands";
            }
            ToCorps(k, 16, new PacketWriter().Int(k.Id), p.CharId);
            foreach (int id in k.Members.Keys)
            {
                Player m = W.GetPlayer(id);
                if (m != null) m.CorpsId = 0;
            }
            W.Corps.Remove(k.Id);
            c.Send(35, 17, new PacketWriter().Int(0));
            return "corps " + k.Id + " '" + k.Name + "' disbanded";
        }

        private string CorpsApplies(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k = CorpsOf(p);
            List<int> list = k != null && k.Members[p.CharId] != Corps.MEMBER ? k.Applies : new List<int>();
            PacketWriter w = new PacketWriter().Byte(list.Count);
            foreach (int id in list)
            {
                Player a = W.GetPlayer(id);
                w.Int(a.CharId).Short(a.ServerId).BString(a.Name).Int(a.Head).Int(a.HeadFrame).Int(a.Honor).Int(World.Now()).Byte(0).Int(a.Country);
            }
            c.Send(35, 18, w);
            return list.Count + " corps join requests";
        }

        private string DealApply(Connection c, PacketReader r)
        {
            int id = r.Int();
            r.Short();
            int type = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k = CorpsOf(p);
            Player a = W.GetPlayer(id);
            int result = 0;
            if (k == null || k.Members[p.CharId] == Corps.MEMBER || a == null || !k.Applies.Contains(id)) result = ERR_STATE;
            else if (type == 1 && (a.CorpsId != 0 || k.Members.Count >= k.MaxMembers)) result = ERR_LIMIT;
            c.Send(35, 21, new PacketWriter().Int(result).Int(id).Byte(type));
            if (result != 0) return "refused: request of " + id + " (" + result + ")";
            k.Applies.Remove(id);
            if (type == 1)
            {
                AddToCorps(k, a);
                return a.Name + " taken into corps " + k.Id;
            }
            if (a.ApplyCorpsId == k.Id) a.ApplyCorpsId = 0;
            return "request of " + a.Name + " turned down";
        }

        private string InviteCorps(Connection c, PacketReader r)
        {
            int id = r.Int();
            r.Short();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k = CorpsOf(p);
            Player f = W.GetPlayer(id);
            int result = 0;
            if (k == null || f == null) result = ERR_NOT_FOUND;
            else if (f.CorpsId != 0) result = ERR_STATE;
            c.Send(35, 22, new PacketWriter().Int(result).Int(id));
            if (result != 0) return "refused: cannot invite " + id;
            k.Invites[id] = p.Name;
            if (f.Online) f.Game.Send(35, 23, new PacketWriter().Int(k.Id).BString(k.Name).BString(p.Name).Int(k.Icon).Short(1));
            return p.Name + " invites " + f.Name + " into corps " + k.Id;
        }

        private string DealInvite(Connection c, PacketReader r)
        {
            int id = r.Int();
            int type = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Corps k;
            int result = 0;
            if (!W.Corps.TryGetValue(id, out k) || !k.Invites.ContainsKey(p.CharId)) result = ERR_NOT_FOUND;
            else if (type == 1 && (p.CorpsId != 0 || k.Members.Count >= k.MaxMembers)) result = ERR_LIMIT;
            c.Send(35, 25, new PacketWriter().Int(result).Int(id));
            if (result != 0) return "refused: no invitation from corps " + id;
            if (type != 1)
            {
                k.Invites.Remove(p.CharId);
                return p.Name + " turns down corps " + id;
            }
            AddToCorps(k, p);
            return p.Name + " joins corps " + id + " by invitation";
        }

        private string CorpsInviteList(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<Corps> list = new List<Corps>();
            foreach (Corps k in W.Corps.Values) if (k.Invites.ContainsKey(p.CharId)) list.Add(k);
            PacketWriter w = new PacketWriter().Short(list.Count);
            foreach (Corps k in list) w.Int(k.Id).BString(k.Name).BString(k.Invites[p.CharId]).Int(k.Icon).Short(1);
            c.Send(1, 128, w);
            return list.Count + " corps invitations";
        }

        private string RecommendCorps(Connection c, PacketReader r)
        {
            List<Corps> list = new List<Corps>();
            foreach (Corps k in W.Corps.Values) if (k.Members.Count < k.MaxMembers && list.Count < 5) list.Add(k);
            PacketWriter w = new PacketWriter().Short(list.Count);
            foreach (Corps k in list)
            {
                Player lead = W.GetPlayer(k.LeaderId);
                w.Int(k.Id).Int(k.Score).Int(CorpsRank(k)).Int(k.Icon).Short(1).BString(k.Name).BString(string.Empty)
                    .Byte(k.Members.Count).Byte(k.MaxMembers).Byte(k.Type).Byte(lead != null && lead.Online ? 1 : 0).BString(string.Empty);
            }
            c.Send(35, 40, w);
            return list.Count + " corps recommended";
        }
    }
}
