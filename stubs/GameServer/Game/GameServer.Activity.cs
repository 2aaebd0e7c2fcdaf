// Stand-in for the game's server: activities and rewards (activity 18), the cloud store (37),
// players nearby (near-friend 32) and broadcasts (33).
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        public const int DAILY_GOLD = 100;
        public const int TREASURE_GOLD = 200;
        public const int TREASURE_CREDIT = 20;
        public const int TREASURE_FREE_HOURS = 24;

        private void RegisterActivity()
        {
            On(18, 5, "PackageState", PackageState);
            On(18, 6, "DailyAward", DailyAward);
            On(18, 7, "AccumulateAward", (c, r) => Sign(c, 7));
            On(18, 13, "AccumulateMonthAward", (c, r) => Sign(c, 13));
            On(18, 8, "ActivationAward", GiftCode);
            On(18, 10, "ReqTreasureFreeTime", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; c.Send(18, 10, TreasureTimes(p)); return "treasure free times"; });
            On(18, 11, "ReqTreasureRaffle", Raffle);
            On(18, 12, "ChargeAward", (c, r) => { int t = r.Int(); Player p = P(c); if (p == null) return "refused: no character"; c.Send(18, 12, new PacketWriter().Int(ERR_STATE)); return "refused: charge award " + t + " needs a charge (" + p.TotalCharge + " charged)"; });
            On(18, 14, "OperatorActivityState", OperatorState);
            On(18, 15, "GetOperatorAward", (c, r) => { int id = r.Int(); c.Send(18, 15, new PacketWriter().Int(ERR_NOT_FOUND)); return "refused: no operator activity " + id; });
            On(18, 17, "GetKingSkin", (c, r) => { int h = r.Int(); c.Send(18, 17, new PacketWriter().Int(ERR_STATE).Int(h).Byte(0)); return "refused: no king skin activity for hero " + h; });
            On(18, 18, "RequestActivityConfig", (c, r) => { r.Int(); c.Send(18, 18, new PacketWriter().Byte(0)); return "no operator activities"; });
            On(18, 20, "ReqOpenUrl", (c, r) => Answer18(c, 20, new PacketWriter().Int(0), "url opened"));
            On(18, 21, "RequestEverydayTaskConfig", DailyTaskConfig);
            On(18, 22, "GetEverydayTaskAward", DailyScoreAward);
            On(18, 26, "ReqGetEverydayTaskAward", (c, r) => DailyTaskAward(c, r.Int(), 26));
            On(18, 27, "GetEverydayTaskWeekAward", WeekAward);
            On(18, 23, "RequestRecruitTaskConfig", (c, r) => { c.Send(18, 23, new PacketWriter().Short(0)); return "no recruit tasks"; });
            On(18, 24, "RequestRecruitTaskState", (c, r) => { c.Send(18, 24, new PacketWriter().Short(0)); return "no recruit tasks"; });
            On(18, 25, "GetRecruitTaskAward", (c, r) => { int id = r.Int(); c.Send(18, 25, new PacketWriter().Int(ERR_NOT_FOUND).Int(id)); return "refused: no recruit task " + id; });
            On(37, 1, "CloudStoreInfo", CloudInfo);
            On(37, 2, "CloudStoreBuy", CloudBuy);
            On(37, 3, "CloudStoreDetail", CloudDetail);
            On(37, 4, "CloudStoreAwardList", CloudAwards);
            On(37, 5, "CloudStoreBuyList", CloudMine);
            On(32, 1, "ReqJoinToGprs", (c, r) => { int lon = r.Int(); int lat = r.Int(); Player p = P(c); if (p == null) return "refused: no character"; p.Location = new[] { lon, lat }; c.Send(32, 1, new PacketWriter().Byte(1)); return "on the nearby map at " + lon + "," + lat; });
            On(32, 2, "ReqQuitGprs", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; p.Location = null; return "off the nearby map"; });
            On(32, 3, "ReqResearch", Nearby);
        }

        private static string Answer18(Connection c, int sub, PacketWriter w, string done)
        {
            c.Send(18, sub, w);
            return done;
        }

        /// <summary>33/1 NotifyBroadcastRev to every player on line.</summary>
        public void Broadcast(string text)
        {
            foreach (Player p in W.Players.Values)
            {
                if (p.Online) p.Game.Send(33, 1, new PacketWriter().BString(text));
            }
        }

        private static int Today()
        {
            return World.Now() / 86400;
        }

        private string PackageState(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            bool daily = p.DailyAwardDay != Today();
            bool sign = p.SignDay != Today();
            PacketWriter w = new PacketWriter().Byte(1).Byte(daily ? 1 : 0).Byte(1).Byte(sign ? 1 : 0).Short(p.SignDays)
                .Byte(0).Byte(0).Byte(sign ? 0 : 1).Byte(p.SignDays).Byte(0);
            c.Send(18, 5, w);
            return "daily award " + (daily ? "open" : "taken") + ", sign-in " + (sign ? "open" : "done") + " (" + p.SignDays + " days)";
        }

        private string DailyAward(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (p.DailyAwardDay == Today())
            {
                c.Send(18, 6, new PacketWriter().Int(ERR_STATE));
                return "refused: daily award already taken";
            }
            p.DailyAwardDay = Today();
            p.Gold += DAILY_GOLD;
            SendGold(p);
            c.Send(18, 6, new PacketWriter().Int(0));
            return "daily award: " + DAILY_GOLD + " gold";
        }

        /// <summary>The sign-in of the day: one more day counted, 50 gold a day signed.</summary>
        private string Sign(Connection c, int sub)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (p.SignDay == Today())
            {
                c.Send(18, sub, new PacketWriter().Int(ERR_STATE));
                return "refused: already signed in today";
            }
            p.SignDay = Today();
            p.SignDays++;
            int gold = 50 * p.SignDays;
            p.Gold += gold;
            SendGold(p);
            PacketWriter w = new PacketWriter().Int(0);
            if (sub == 13) w.Byte(1).Byte(p.SignDays).Byte(0);
            c.Send(18, sub, w);
            return "signed in, day " + p.SignDays + ": " + gold + " gold";
        }

        private string GiftCode(Connection c, PacketReader r)
        {
            string code = r.BString().Trim().ToUpperInvariant();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int[][] gifts;
            if (!Catalogue.GiftCodes.TryGetValue(code, out gifts) || p.GiftCodes.Contains(code))
            {
                c.Send(18, 8, new PacketWriter().Int(ERR_BAD_CODE));
                return "refused: gift code '" + code + "' is wrong or already used";
            }
            p.GiftCodes.Add(code);
            PacketWriter w = new PacketWriter().Int(0).BString(code).Short(gifts.Length);
            foreach (int[] g in gifts)
            {
                Deliver(p, 4, g[0], g[1]);
                w.Int(g[0]).Int(0).Short(g[1]);
            }
            c.Send(18, 8, w);
            return "gift code " + code + ": " + gifts.Length + " kinds of items";
        }

        private static PacketWriter TreasureTimes(Player p)
        {
            int now = World.Now();
            return new PacketWriter().Int(System.Math.Max(0, p.TreasureCoinFree - now)).Int(System.Math.Max(0, p.TreasureDiamondFree - now));
        }

        /// <summary>A raffle: free once a day per kind, else 200 gold or 20 diamonds; one or ten draws.</summary>
        private string Raffle(Connection c, PacketReader r)
        {
            int costType = r.Int();
            int kind = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int draws = kind == 2 ? 10 : 1;
            bool credit = costType == Catalogue.CREDIT;
            int now = World.Now();
            bool free = draws == 1 && (credit ? p.TreasureDiamondFree : p.TreasureCoinFree) <= now;
            int price = free ? 0 : (credit ? TREASURE_CREDIT : TREASURE_GOLD) * draws;
            int currency = credit ? Catalogue.CREDIT : Catalogue.GOLD;
            if (Balance(p, currency) < price)
            {
                c.Send(18, 11, new PacketWriter().Int(ERR_NO_MONEY));
                return "refused: a raffle costs " + price;
            }
            if (price > 0) Pay(p, currency, price);
            if (free)
            {
                if (credit) p.TreasureDiamondFree = now + TREASURE_FREE_HOURS * 3600;
                else p.TreasureCoinFree = now + TREASURE_FREE_HOURS * 3600;
            }
            PacketWriter w = new PacketWriter().Int(0).Short(draws);
            for (int i = 0; i < draws; i++)
            {
                int[] prize = Catalogue.TreasurePool[W.Rand.Next(Catalogue.TreasurePool.Length)];
                Deliver(p, 4, prize[0], prize[1]);
                w.Int(prize[0]).Short(prize[1]).Int(0).Byte(0).Short(0);
            }
            c.Send(18, 11, w);
            c.Send(18, 10, TreasureTimes(p));
            return draws + " raffle draw(s) for " + (free ? "free" : price + (credit ? " diamonds" : " gold"));
        }

        /// <summary>Progress of an everyday task today.</summary>
        private static int TaskProgress(Player p, int task)
        {
            int today = Today();
            switch (task)
            {
                case 1: return p.History.FindAll(b => b.Time / 86400 == today).Count;
                case 2: return p.History.FindAll(b => b.Win && b.Time / 86400 == today).Count;
                case 3: return p.ShopBuyTimes.FindAll(t => t / 86400 == today).Count;
                default: return 0;
            }
        }

        private string OperatorState(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter().Short(0).Byte(0).Byte(0).Int(p.TotalCharge).Byte(Catalogue.DailyTasks.Length);
            foreach (int[] t in Catalogue.DailyTasks)
            {
                // task id, times done today, 1 when its award is taken (EverydayTaskMgr: claimable when done >= goal)
                bool taken = p.TasksTaken.Contains(Today() * 100 + t[0]);
                w.Int(t[0]).Int(TaskProgress(p, t[0])).Byte(taken ? 1 : 0);
            }
            c.Send(18, 14, w);
            return Catalogue.DailyTasks.Length + " everyday task states";
        }

        private string DailyTaskConfig(Connection c, PacketReader r)
        {
            string[] text = { "Fight a battle", "Win a battle", "Buy something in the shop" };
            PacketWriter w = new PacketWriter().Byte(Catalogue.DailyTasks.Length);
            for (int i = 0; i < Catalogue.DailyTasks.Length; i++)
            {
                int[] t = Catalogue.DailyTasks[i];
                w.Int(t[0]).Int(t[0]).Int(t[1]).Int(t[2]).Int(0).BString(text[i]);
            }
            c.Send(18, 21, w);
            return Catalogue.DailyTasks.Length + " everyday tasks";
        }

        private string DailyTaskAward(Connection c, int id, int sub)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            int[] t = System.Array.Find(Catalogue.DailyTasks, x => x[0] == id);
            int result = 0;
            if (t == null) result = ERR_NOT_FOUND;
            else if (p.TasksTaken.Contains(Today() * 100 + id)) result = ERR_STATE;
            else if (TaskProgress(p, id) < t[1]) result = ERR_LIMIT;
            PacketWriter w = new PacketWriter().Int(result);
            if (sub == 26 && result == 0) w.Int(id);
            c.Send(18, sub, w);
            if (result != 0) return "refused: everyday task " + id + " (" + result + ")";
            p.TasksTaken.Add(Today() * 100 + id);
            p.TaskScore += t[2];
            SendProperty(p, 5030, p.TaskScore);
            return "everyday task " + id + ": +" + t[2] + " task score, " + p.TaskScore + " in all";
        }

        private string WeekAward(Connection c, PacketReader r)
        {
            int id = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int need = id * Catalogue.WeekAwardScore;
            if (id < 1 || id > Catalogue.WeekAwards || p.TaskScore < need || (p.WeekAwardTaken & (1 << (id - 1))) != 0)
            {
                c.Send(18, 27, new PacketWriter().Int(ERR_LIMIT));
                return "refused: week award " + id + " needs " + need + " task score (" + p.TaskScore + ")";
            }
            p.WeekAwardTaken |= 1 << (id - 1);
            Deliver(p, 4, Catalogue.ItemGoldBox, 1);
            c.Send(18, 27, new PacketWriter().Int(0).Byte(id).Short(1).Int(Catalogue.ItemGoldBox).Int(1).Int(0));
            return "week award " + id + ": a gold box";
        }

        private string CloudInfo(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter().Short(W.Cloud.Count);
            foreach (var kv in W.Cloud)
            {
                int[] v = kv.Value;
                int mine = 0;
                foreach (int[] b in W.CloudBuys) if (b[0] == kv.Key && b[1] == v[5] && b[2] == p.CharId) mine += b[3];
                w.Int(kv.Key).Int(v[0]).Int(Catalogue.CREDIT).Int(v[1]).Int(v[2]).Int(v[2]).Int(v[3]).Int(0).Int(v[4])
                    .BString(string.Empty).BString(string.Empty).BString(string.Empty).BString(string.Empty);
            }
            c.Send(37, 1, w);
            return W.Cloud.Count + " cloud store rows";
        }

        /// <summary>Buys places of a cloud store row; when all places are sold one buyer wins the item and a new period starts.</summary>
        private string CloudBuy(Connection c, PacketReader r)
        {
            int key = r.Int();
            int placeCount = r.Int();
            r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int[] v;
            int result = 0;
            if (!W.Cloud.TryGetValue(key, out v) || placeCount <= 0) result = ERR_NOT_FOUND;
            else if (v[3] + placeCount > v[2]) result = ERR_LIMIT;
            else if (p.Credit < v[1] * placeCount) result = ERR_NO_MONEY;
            if (result != 0)
            {
                c.Send(37, 2, new PacketWriter().Int(result));
                return "refused: cloud row " + key + " (" + result + ")";
            }
            Pay(p, Catalogue.CREDIT, v[1] * placeCount);
            W.CloudBuys.Add(new[] { key, v[5], p.CharId, placeCount });
            v[3] += placeCount;
            c.Send(37, 2, new PacketWriter().Int(0).Int(key).Int(placeCount));
            string done = p.Name + " buys " + placeCount + " places of cloud row " + key + " (" + v[3] + "/" + v[2] + ")";
            if (v[3] >= v[2])
            {
                List<int> tickets = new List<int>();
                foreach (int[] b in W.CloudBuys) if (b[0] == key && b[1] == v[5]) for (int i = 0; i < b[3]; i++) tickets.Add(b[2]);
                Player winner = W.GetPlayer(tickets[W.Rand.Next(tickets.Count)]);
                int held = tickets.FindAll(t => t == winner.CharId).Count;
                W.CloudWinners.Add(new object[] { key, v[5], winner.Name, held });
                Mail m = W.SendMail(winner, "Cloud store", "You won!", "Your places in the cloud store won item " + v[0] + ".", new[] { v[0], 1 });
                PushMail(winner, m);
                v[4] = winner.CharId;
                v[3] = 0;
                v[5]++;
                done += "; " + winner.Name + " wins item " + v[0] + " (sent by mail)";
                Broadcast(winner.Name + " won the cloud store prize!");
            }
            return done;
        }

        private string CloudDetail(Connection c, PacketReader r)
        {
            int key = r.Int();
            int[] v;
            if (!W.Cloud.TryGetValue(key, out v))
            {
                c.Send(37, 3, new PacketWriter().Int(ERR_NOT_FOUND));
                return "refused: no cloud row " + key;
            }
            c.Send(37, 3, new PacketWriter().Int(0).Int(key).Int(v[3]).Int(v[4]));
            return "cloud row " + key + ": " + v[3] + "/" + v[2] + " sold";
        }

        private string CloudAwards(Connection c, PacketReader r)
        {
            int key = r.Int();
            List<object[]> list = W.CloudWinners.FindAll(x => (int)x[0] == key);
            PacketWriter w = new PacketWriter().Int(key).Short(list.Count);
            foreach (object[] x in list) w.Int((int)x[1]).BString((string)x[2]).Int((int)x[3]);
            c.Send(37, 4, w);
            return list.Count + " past winners of cloud row " + key;
        }

        private string CloudMine(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<int[]> mine = W.CloudBuys.FindAll(b => b[2] == p.CharId);
            PacketWriter w = new PacketWriter().Short(mine.Count);
            foreach (int[] b in mine)
            {
                int[] v = W.Cloud[b[0]];
                int state = b[1] < v[5] ? (W.CloudWinners.Exists(x => (int)x[0] == b[0] && (int)x[1] == b[1] && (string)x[2] == p.Name) ? 2 : 1) : 0;
                w.Int(b[0]).Int(b[1]).Int(v[0]).Int(b[3]).Byte(state);
            }
            c.Send(37, 5, w);
            return mine.Count + " cloud store buys";
        }

        /// <summary>Players on the nearby map within about 0.1 degree (the client sends degrees * 1e6).</summary>
        private string Nearby(Connection c, PacketReader r)
        {
            int lon = r.Int();
            int lat = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            p.Location = new[] { lon, lat };
            List<Player> near = new List<Player>();
            foreach (Player o in W.Players.Values)
            {
                if (o != p && o.Online && o.Location != null && System.Math.Abs(o.Location[0] - lon) < 100000 && System.Math.Abs(o.Location[1] - lat) < 100000) near.Add(o);
            }
            PacketWriter w = new PacketWriter().Byte(near.Count);
            foreach (Player o in near) w.Int(o.CharId).Short(o.ServerId).Int(o.Head).Int(Level(o)).Int(o.Honor).BString(o.Name).Int(o.HeadFrame);
            c.Send(32, 3, w);
            return near.Count + " players nearby";
        }
    }
}
