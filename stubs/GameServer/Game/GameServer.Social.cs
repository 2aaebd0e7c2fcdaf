// Stand-in for the game's server: friends (social 26), mail (27), chat (28) and presence.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        public const int FRIEND_MAX = 50;
        public const int STATUS_IDLE = 0, STATUS_IN_GAME = 1, STATUS_OFFLINE = 3;

        private void RegisterSocial()
        {
            On(26, 1, "SearchPlayer", Search);
            On(26, 2, "RequestAddFriend", (c, r) => { int id = r.Int(); r.Short(); return AddFriend(c, id, 2); });
            On(26, 16, "SweepAddFriend", (c, r) => { r.Short(); int id = r.Int(); return AddFriend(c, id, 16); });
            On(26, 3, "DeleteFriend", DeleteFriend);
            On(26, 5, "UpdateFriendList", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; c.Send(26, 5, FriendList(p)); return p.Friends.Count + " friends"; });
            On(26, 6, "UpdateApplyList", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; c.Send(26, 6, ApplyList(p)); return p.Applies.Count + " friend requests"; });
            On(26, 7, "AcknowledgeApply", Acknowledge);
            On(26, 8, "ReqFriendSpecificInfo", FriendInfo);
            On(26, 10, "ReqFriendState", FriendStates);
            On(26, 15, "SetFriendsChecked", SetChecked);
            On(26, 18, "ReqExpendFriend", (c, r) => { r.Int(); c.Send(26, 18, new PacketWriter().Int(0)); return "friend list room is " + FRIEND_MAX; });
            On(26, 19, "ReqEmployMeFriendList", EmployedMe);
            On(26, 20, "ReqEmployFriendList", EmployList);
            On(26, 21, "ReqBecomeEmployer", Employ);
            On(27, 1, "RequestUpdateMailList", MailList);
            On(27, 2, "RequestGetMailAccessory", TakeMail);
            On(27, 3, "RequestDeleteMail", DeleteMail);
            On(27, 4, "ReadMailList", ReadMail);
            On(28, 1, "RequestChat", Chat);
            On(28, 3, "QuestionRecord", Questions);
            On(1, 88, "RequestCorpsChat", CorpsChatHistory);
        }

        private static int Status(Player p)
        {
            if (!p.Online) return STATUS_OFFLINE;
            return p.CombatId != 0 ? STATUS_IN_GAME : STATUS_IDLE;
        }

        private static int Level(Player p)
        {
            return 1 + p.BattleTimes / 5;
        }

        /// <summary>
        /// One friend as UpdateFriendListRev reads it, or (without the char id) as AcknowledgeApplyRev
        /// reads it after its char id: that one has the fights together before the ladder score.
        /// </summary>
        private static void WriteFriend(PacketWriter w, Player me, Player f, bool withId)
        {
            if (withId) w.Int(f.CharId).Short(f.ServerId).Int(f.LadderHonor).Int(0);
            else w.Short(f.ServerId).Int(0).Int(f.LadderHonor);
            w.Byte(Status(f)).Int(f.Head);
            w.Short(System.Text.Encoding.UTF8.GetByteCount(f.Name)).Bytes(System.Text.Encoding.UTF8.GetBytes(f.Name));
            w.Short(9).Bytes(System.Text.Encoding.UTF8.GetBytes("selneRo 1"));
            w.Short(Level(f)).Short(f.Honor).Byte(me.CheckedFriends.Contains(f.CharId) ? 1 : 0).Int(f.HeadFrame).Int(f.Country);
            w.Int(0).Int(0).Short(0).Short(0).Short(0);
        }

        private PacketWriter FriendList(Player p)
        {
            PacketWriter w = new PacketWriter();
            List<Player> list = new List<Player>();
            foreach (int id in p.Friends)
            {
                Player f = W.GetPlayer(id);
                if (f != null) list.Add(f);
            }
            w.Byte(list.Count);
            foreach (Player f in list)
            {
                WriteFriend(w, p, f, true);
            }
            return w;
        }

        private PacketWriter ApplyList(Player p)
        {
            PacketWriter w = new PacketWriter();
            List<Player> list = new List<Player>();
            foreach (int id in p.Applies)
            {
                Player f = W.GetPlayer(id);
                if (f != null) list.Add(f);
            }
            w.Byte(list.Count);
            foreach (Player f in list)
            {
                w.Int(f.CharId).Short(f.ServerId).Int(f.LadderHonor).Int(f.Head);
                w.Short(System.Text.Encoding.UTF8.GetByteCount(f.Name)).Bytes(System.Text.Encoding.UTF8.GetBytes(f.Name));
                w.Short(9).Bytes(System.Text.Encoding.UTF8.GetBytes("selneRo 1"));
                w.Short(Level(f)).Short(f.Honor).Byte(0).Int(f.HeadFrame).Int(f.Country);
            }
            return w;
        }

        private string Search(Connection c, PacketReader r)
        {
            string key = r.BString().Trim();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int id;
            List<Player> found = new List<Player>();
            foreach (Player o in W.Players.Values)
            {
                if (o == p || found.Count >= 10) continue;
                // the client searches by the id it shows: char id then the server id in three digits (10001001)
                if ((int.TryParse(key, out id) && o.CharId == id) || key == o.CharId + o.ServerId.ToString("000") || (key.Length > 0 && o.Name.IndexOf(key, System.StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    found.Add(o);
                }
            }
            PacketWriter w = new PacketWriter();
            w.Byte(found.Count);
            foreach (Player f in found)
            {
                w.Int(f.CharId).Short(f.ServerId).Int(f.GodMoney).Int(f.Head).Byte(Status(f));
                w.Short(System.Text.Encoding.UTF8.GetByteCount(f.Name)).Bytes(System.Text.Encoding.UTF8.GetBytes(f.Name));
                w.Short(9).Bytes(System.Text.Encoding.UTF8.GetBytes("selneRo 1"));
                w.Short(Level(f)).Short(f.Honor).Int(f.HeadFrame).Int(f.Country);
            }
            c.Send(26, 1, w);
            return "'" + key + "': " + found.Count + " found";
        }

        /// <summary>Asks another player to be friends: the request goes on their list.</summary>
        private string AddFriend(Connection c, int targetId, int sub)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Player t = W.GetPlayer(targetId);
            int result = 0;
            if (t == null || t == p) result = ERR_NOT_FOUND;
            else if (p.Friends.Contains(targetId)) result = ERR_OWNED;
            else if (p.Friends.Count >= FRIEND_MAX) result = ERR_LIMIT;
            if (result == 0 && t.Applies.Contains(p.CharId)) result = ERR_STATE;
            c.Send(26, sub, new PacketWriter().Int(result));
            if (result != 0)
            {
                return "refused: " + (t == null ? "no player " + targetId : result == ERR_OWNED ? "already friends" : result == ERR_STATE ? "already asked" : "friend list full");
            }
            if (p.Applies.Remove(targetId))
            {
                // They asked first: the two are friends now.
                MakeFriends(p, t);
                return p.Name + " and " + t.Name + " are friends (both asked)";
            }
            t.Applies.Add(p.CharId);
            if (t.Online)
            {
                t.Game.Send(26, 6, ApplyList(t));
            }
            return p.Name + " asks " + t.Name + " to be friends";
        }

        private void MakeFriends(Player a, Player b)
        {
            if (!a.Friends.Contains(b.CharId)) a.Friends.Add(b.CharId);
            if (!b.Friends.Contains(a.CharId)) b.Friends.Add(a.CharId);
            a.Applies.Remove(b.CharId);
            b.Applies.Remove(a.CharId);
            foreach (Player x in new[] { a, b })
            {
                if (x.Online)
                {
                    x.Game.Send(26, 5, FriendList(x));
                }
            }
        }

        private string DeleteFriend(Connection c, PacketReader r)
        {
            int id = r.Int();
            int server = r.Short();
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (!p.Friends.Remove(id))
            {
                c.Send(26, 3, new PacketWriter().Int(ERR_NOT_FOUND));
                return "refused: " + id + " is not a friend";
            }
            c.Send(26, 3, new PacketWriter().Int(0).Int(id).Short(server));
            Player f = W.GetPlayer(id);
            if (f != null)
            {
                f.Friends.Remove(p.CharId);
                if (f.Online)
                {
                    f.Game.Send(26, 3, new PacketWriter().Int(0).Int(p.CharId).Short(p.ServerId));
                }
            }
            return p.Name + " and " + (f != null ? f.Name : id.ToString()) + " are no longer friends";
        }

        private string Acknowledge(Connection c, PacketReader r)
        {
            int id = r.Int();
            r.Short();
            int answer = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Player f = W.GetPlayer(id);
            if (f == null || !p.Applies.Contains(id))
            {
                c.Send(26, 7, new PacketWriter().Byte(answer).Int(ERR_NOT_FOUND));
                return "refused: no request from " + id;
            }
            if (answer != 1)
            {
                p.Applies.Remove(id);
                c.Send(26, 7, new PacketWriter().Byte(answer).Int(0).Int(id));
                return p.Name + " turns down " + f.Name;
            }
            if (p.Friends.Count >= FRIEND_MAX)
            {
                c.Send(26, 7, new PacketWriter().Byte(answer).Int(ERR_LIMIT));
                return "refused: friend list full";
            }
            PacketWriter w = new PacketWriter().Byte(1).Int(0).Int(id);
            WriteFriend(w, p, f, false);
            c.Send(26, 7, w);
            MakeFriends(p, f);
            return p.Name + " and " + f.Name + " are friends";
        }

        private string FriendInfo(Connection c, PacketReader r)
        {
            int id = r.Int();
            r.Short();
            Player f = W.GetPlayer(id);
            if (f == null || P(c) == null) return "refused: no player " + id;
            PacketWriter w = new PacketWriter();
            w.Int(f.CharId).Short(f.ServerId).Byte(Status(f)).Int(f.Head);
            w.Short(System.Text.Encoding.UTF8.GetByteCount(f.Name)).Bytes(System.Text.Encoding.UTF8.GetBytes(f.Name));
            w.Short(9).Bytes(System.Text.Encoding.UTF8.GetBytes("selneRo 1"));
            w.Short(f.Honor).Int(f.Wins).Int(f.BattleTimes).Int(HonorRank(f)).Int(f.LadderHonor).Int(f.LadderWins).Int(f.LadderTotal).Int(0);
            c.Send(26, 8, w);
            return "profile of " + f.Name;
        }

        /// <summary>The player's place by honor among all characters, from 1.</summary>
        public int HonorRank(Player p)
        {
            int rank = 1;
            foreach (Player o in W.Players.Values)
            {
                if (o.Honor > p.Honor || (o.Honor == p.Honor && o.CharId < p.CharId)) rank++;
            }
            return rank;
        }

        private string FriendStates(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter();
            w.Short(p.Friends.Count);
            int on = 0;
            foreach (int id in p.Friends)
            {
                Player f = W.GetPlayer(id);
                int st = f == null ? STATUS_OFFLINE : Status(f);
                if (st != STATUS_OFFLINE) on++;
                w.Int(id).Byte(st);
            }
            c.Send(26, 10, w);
            return on + " of " + p.Friends.Count + " friends on line";
        }

        private string SetChecked(Connection c, PacketReader r)
        {
            int n = r.Short();
            List<int> ids = new List<int>();
            for (int i = 0; i < n; i++) ids.Add(r.Int());
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter();
            List<int> done = ids.FindAll(p.Friends.Contains);
            w.Short(done.Count);
            foreach (int id in done)
            {
                p.CheckedFriends.Add(id);
                w.Int(id);
            }
            c.Send(26, 15, w);
            return done.Count + " friends marked seen";
        }

        private void WriteEmployed(PacketWriter w, Player f, int end)
        {
            w.Int(f.CharId).Short(f.ServerId).Int(f.Head).Int(f.HeadFrame).Int(end).BString(f.Name).Int(f.Country);
        }

        private string EmployedMe(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            int now = World.Now();
            foreach (Player o in W.Players.Values)
            {
                int end;
                if (o.Employed.TryGetValue(p.CharId, out end) && end > now)
                {
                    PacketWriter w = new PacketWriter();
                    WriteEmployed(w, o, end);
                    c.Send(26, 19, w);
                    return "hired by " + o.Name;
                }
            }
            c.Send(26, 19, new PacketWriter().Int(0).Short(0).Int(0).Int(0).Int(0).BString(string.Empty).Int(0));
            return "nobody hired this player";
        }

        private string EmployList(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            int now = World.Now();
            List<int> live = new List<int>();
            foreach (var kv in p.Employed)
            {
                if (kv.Value > now && W.GetPlayer(kv.Key) != null) live.Add(kv.Key);
            }
            PacketWriter w = new PacketWriter().Short(live.Count);
            foreach (int id in live) WriteEmployed(w, W.GetPlayer(id), p.Employed[id]);
            c.Send(26, 20, w);
            return live.Count + " friends hired";
        }

        /// <summary>Hires a friend as a helper for a day, for 100 gold.</summary>
        private string Employ(Connection c, PacketReader r)
        {
            int id = r.Int();
            r.Short();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Player f = W.GetPlayer(id);
            int result = 0;
            if (f == null || !p.Friends.Contains(id)) result = ERR_NOT_FOUND;
            else if (p.Employed.ContainsKey(id) && p.Employed[id] > World.Now()) result = ERR_OWNED;
            else if (p.Gold < 100) result = ERR_NO_MONEY;
            if (result != 0)
            {
                c.Send(26, 21, new PacketWriter().Int(result));
                return "refused: cannot hire " + id + " (" + result + ")";
            }
            Pay(p, Catalogue.GOLD, 100);
            p.Employed[id] = World.Now() + 86400;
            f.Commission += 50;
            PacketWriter w = new PacketWriter().Int(0);
            WriteEmployed(w, f, p.Employed[id]);
            c.Send(26, 21, w);
            SendProperty(f, 1014, f.Commission);
            return p.Name + " hires " + f.Name + " for a day (100 gold, 50 commission to them)";
        }

        private string MailList(Connection c, PacketReader r)
        {
            int type = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<Mail> list = p.Mails.FindAll(m => m.Type == type);
            c.Send(27, 1, MailsOf(list));
            return list.Count + " mails of box " + type;
        }

        private static PacketWriter MailsOf(List<Mail> list)
        {
            PacketWriter w = new PacketWriter();
            w.Byte(list.Count);
            foreach (Mail m in list)
            {
                w.Int(m.Id).Long((long)m.SendTime * 1000).Byte(m.Type).BString(m.Title).BString(m.Sender + ": " + m.Text).Byte(0).Byte(m.Read ? 1 : 0);
                List<int[]> acc = m.Taken ? new List<int[]>() : m.Accessories;
                w.Int(acc.Count);
                foreach (int[] a in acc)
                {
                    w.Int(a[0]).Int(a[1]).Byte(0);
                }
                w.Int(0);
            }
            return w;
        }

        /// <summary>Sends a new mail to the player's open mailbox (27/1 with the one mail).</summary>
        public static void PushMail(Player p, Mail m)
        {
            if (p.Online)
            {
                p.Game.Send(27, 1, MailsOf(new List<Mail> { m }));
            }
        }

        private string TakeMail(Connection c, PacketReader r)
        {
            int id = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Mail m = p.Mails.Find(x => x.Id == id);
            if (m == null || m.Taken || m.Accessories.Count == 0)
            {
                c.Send(27, 2, new PacketWriter().Int(m == null ? ERR_NOT_FOUND : ERR_STATE).Int(id));
                return "refused: mail " + id + (m == null ? " not found" : " has nothing to take");
            }
            List<string> got = new List<string>();
            foreach (int[] a in m.Accessories)
            {
                if (a[0] == Catalogue.GOLD) { p.Gold += a[1]; SendGold(p); got.Add(a[1] + " gold"); }
                else if (a[0] == Catalogue.CREDIT) { p.Credit += a[1]; SendCredit(p); got.Add(a[1] + " diamonds"); }
                else { Deliver(p, 4, a[0], a[1]); got.Add("item " + a[0] + " x" + a[1]); }
            }
            m.Taken = true;
            m.Read = true;
            c.Send(27, 2, new PacketWriter().Int(0).Int(id));
            return "mail " + id + ": " + string.Join(", ", got);
        }

        private string DeleteMail(Connection c, PacketReader r)
        {
            int id = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            Mail m = p.Mails.Find(x => x.Id == id);
            int result = m == null ? ERR_NOT_FOUND : (!m.Taken && m.Accessories.Count > 0 ? ERR_STATE : 0);
            if (result == 0) p.Mails.Remove(m);
            c.Send(27, 3, new PacketWriter().Int(result).Int(id));
            return result == 0 ? "mail " + id + " deleted" : "refused: mail " + id + (m == null ? " not found" : " still holds attachments");
        }

        private string ReadMail(Connection c, PacketReader r)
        {
            int n = r.Byte();
            List<int> ids = new List<int>();
            for (int i = 0; i < n; i++) ids.Add(r.Int());
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<int> done = new List<int>();
            foreach (int id in ids)
            {
                Mail m = p.Mails.Find(x => x.Id == id);
                if (m == null) continue;
                m.Read = true;
                done.Add(id);
            }
            PacketWriter w = new PacketWriter().Byte(done.Count);
            foreach (int id in done) w.Int(id);
            c.Send(27, 4, w);
            return done.Count + " mails read";
        }

        /// <summary>
        /// A chat line: private to a friend (kept for later when they are off line), to the room
        /// or to the corps. The sender gets its result, each receiver the line.
        /// </summary>
        private string Chat(Connection c, PacketReader r)
        {
            int channel = r.Byte();
            int target = r.Int();
            r.Short();
            string text = r.BString();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int now = World.Now();
            List<Player> to = new List<Player>();
            int result = 0;
            string where;
            if (channel == 1)
            {
                Player t = W.GetPlayer(target);
                where = "to " + (t != null ? t.Name : target.ToString());
                if (t == null) result = ERR_NOT_FOUND;
                else if (!t.Online) t.Unread.Add(new object[] { p.CharId, now, text });
                else to.Add(t);
            }
            else if (channel == 2)
            {
                where = "to room " + p.RoomId;
                Room room;
                if (!W.Rooms.TryGetValue(p.RoomId, out room)) result = ERR_STATE;
                else foreach (int id in room.Members()) if (id != p.CharId && W.GetPlayer(id) != null) to.Add(W.GetPlayer(id));
            }
            else
            {
                where = "to corps " + p.CorpsId;
                Corps corps;
                if (!W.Corps.TryGetValue(p.CorpsId, out corps)) result = ERR_STATE;
                else
                {
                    List<object[]> log;
                    if (!W.CorpsChat.TryGetValue(corps.Id, out log)) W.CorpsChat[corps.Id] = log = new List<object[]>();
                    log.Add(new object[] { p.CharId, now, text });
                    if (log.Count > 50) log.RemoveAt(0);
                    foreach (int id in corps.Members.Keys) if (id != p.CharId && W.GetPlayer(id) != null) to.Add(W.GetPlayer(id));
                }
            }
            c.Send(28, 1, new PacketWriter().Byte(channel).Int(p.CharId).Int(target).Int(result).Int(now));
            if (result != 0)
            {
                return "refused: " + where + " (" + result + ")";
            }
            foreach (Player t in to)
            {
                if (t.Online)
                {
                    t.Game.Send(28, 1, new PacketWriter().Byte(channel).Int(p.CharId).Short(p.ServerId).BString(p.Name).BString(text).Int(now));
                }
            }
            return p.Name + " " + where + ": " + text;
        }

        private string Questions(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<string> mine = W.Feedback.FindAll(f => f.StartsWith(p.Name + ": "));
            PacketWriter w = new PacketWriter().Short(mine.Count);
            int id = 1;
            foreach (string f in mine)
            {
                w.Int(id++).BString(f.Substring(p.Name.Length + 2)).Int(World.Now()).BString("Thank you, your message was received.");
            }
            c.Send(28, 3, w);
            return mine.Count + " feedback records";
        }

        private string CorpsChatHistory(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<object[]> log;
            W.CorpsChat.TryGetValue(p.CorpsId, out log);
            log = log ?? new List<object[]>();
            PacketWriter w = new PacketWriter().Short(log.Count);
            foreach (object[] l in log)
            {
                string text = (string)l[2];
                w.Int((int)l[0]).Short(System.Text.Encoding.UTF8.GetByteCount(text)).Byte(3).Int((int)l[1]).BString(text);
            }
            c.Send(1, 88, w);
            return log.Count + " corps chat lines";
        }
    }
}
