// Stand-in for the game's server: the profile requests (record, rename, avatar and frames, language,
// country, settings, tags, missions, tutorial, feedback, GM commands).
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        private void RegisterPlayer()
        {
            On(1, 6, "ChooseMap", (c, r) => "map " + r.Int() + " chosen");
            On(1, 14, "UserEndFristLogin", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; p.FirstLogin = false; p.JumpTeach = true; return "first login guide over, tutorial skipped"; });
            On(1, 16, "NewPlayerTeach", TeachStep);
            On(1, 26, "GetBattleInfo", BattleInfo);
            On(1, 110, "CharBattleInfoReq", CharBattleInfo);
            On(1, 145, "CharCommonBattleInfoReq", CommonBattleInfo);
            On(1, 146, "CharBattleDataReq", BattleData);
            On(1, 111, "UserNameChange", Rename);
            On(1, 58, "UserFrameData", Frames);
            On(1, 60, "SetUsingFrame", SetFrame);
            On(1, 105, "ReqUpdateSummoner", UpdateSummoner);
            On(1, 129, "CountryFlag", Country);
            On(1, 131, "LanguageType", Language);
            On(1, 132, "ReqConfig", Config);
            On(1, 165, "ReqUserConfig2", Config2);
            On(1, 167, "ReqUserSetting", (c, r) => { int f = r.Byte(); int q = r.Byte(); Player p = P(c); if (p == null) return "refused: no character"; p.Settings[1] = f; p.Settings[2] = q; return "settings kept: 30-frame limit " + f + ", quality " + q; });
            On(1, 136, "ReqUserTagsInfo", Tags);
            On(1, 50, "UpdateUserMission", Missions);
            On(1, 51, "UserMissionReward", MissionReward);
            On(1, 112, "ReqSuggestConfig", SuggestConfig);
            On(1, 113, "CommitUserSuggest", CommitSuggest);
            On(1, 122, "AppStoreStar", (c, r) => { int v = r.Byte(); c.Send(1, 122, new PacketWriter().BString("http://127.0.0.1:" + mCfg.HttpPort + "/update")); return "rating " + v + " noted"; });
            On(1, 82, "UserShareSucces", Share);
            On(1, 130, "CoinAwardRateTime", (c, r) => { int t = r.Byte(); c.Send(1, 130, new PacketWriter().Int(0).Byte(t)); return "coin award rate " + t; });
            On(1, 138, "ReqFbInfo", (c, r) => "social profile '" + r.BString() + "' noted");
            On(1, 140, "ReqFbFriendlist", (c, r) => "social friend list of " + r.Short() + " noted");
            On(1, 141, "UpdateAfreecaBJ", (c, r) => { string bj = r.BString(); c.Send(1, 141, new PacketWriter().Int(0)); return "streamer name '" + bj + "' kept"; });
            On(1, 149, "OffLinePveInfoReport", (c, r) => { int n = r.Short(); c.Send(1, 149); return n + " offline battle reports taken"; });
            On(1, 152, "ReqClientUICount", (c, r) => "UI counter " + r.Byte());
            On(1, 156, "PrepareBattleEquitList", (c, r) => { c.Send(1, 156, new PacketWriter().Byte(0)); return "no recommended builds"; });
            On(1, 157, "PrepareBattleSettingEquitList", PrepareSetting);
            On(1, 158, "ReqNewComerNameList", NewComerNames);
            On(1, 159, "ReqCreateNewComer", (c, r) => { c.Send(1, 159, new PacketWriter().Int(ERR_STATE)); return "refused: the newcomer is made with the character"; });
            On(1, 166, "ReqLeagueTicket", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; c.Send(1, 166, new PacketWriter().Short(1).Int(1).Byte(p.LadderTickets)); return p.LadderTickets + " tickets"; });
            On(1, 80, "BattleReport", (c, r) => { int ch = r.Int(); int why = r.Short(); c.Send(1, 80, new PacketWriter().Int(W.GetPlayer(ch) == null ? ERR_NOT_FOUND : 0).Int(ch)); return "player " + ch + " reported (" + why + ")"; });
            On(1, 99, "RequestGM", Gm);
        }

        private string TeachStep(Connection c, PacketReader r)
        {
            int step = r.Short();
            int jump = r.Byte();
            int time = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (step > p.TeachStep) p.TeachStep = step;
            if (jump != 0) p.JumpTeach = true;
            c.Send(1, 16, new PacketWriter().Int(0).Short(p.TeachStep));
            return "tutorial step " + p.TeachStep + (jump != 0 ? " (skipped)" : string.Empty) + " after " + time + " s";
        }

        private string BattleInfo(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            Dictionary<int, int[]> modes = new Dictionary<int, int[]>();
            foreach (BattleRecord b in p.History)
            {
                int[] v;
                if (!modes.TryGetValue(b.Mode, out v)) modes[b.Mode] = v = new int[2];
                v[0]++;
                if (b.Win) v[1]++;
            }
            PacketWriter w = new PacketWriter();
            w.Int(modes.Count);
            foreach (var kv in modes)
            {
                w.Int(kv.Key).Int(kv.Value[0]).Int(kv.Value[1]);
            }
            c.Send(1, 26, w);
            return modes.Count + " modes played";
        }

        private string CharBattleInfo(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            int kills = 0, soldiers = 0, time = 0;
            Dictionary<int, int[]> heroes = new Dictionary<int, int[]>();
            foreach (BattleRecord b in p.History)
            {
                kills += b.Kills;
                soldiers += b.Soldiers;
                time += b.Seconds;
                int[] v;
                if (!heroes.TryGetValue(b.HeroId, out v)) heroes[b.HeroId] = v = new int[2];
                v[0]++;
                if (b.Win) v[1]++;
            }
            PacketWriter w = new PacketWriter();
            w.Int(p.CharId).Int(p.BattleTimes).Int(p.Wins).Int(kills).Int(soldiers).Int(time);
            w.Byte(heroes.Count);
            int rank = 1;
            foreach (var kv in heroes)
            {
                w.Int(kv.Key).Int(kv.Value[0]).Int(kv.Value[1]).Int(rank++);
            }
            w.Int(p.LadderTotal).Int(p.LadderWins);
            c.Send(1, 110, w);
            return p.BattleTimes + " battles, " + p.Wins + " won";
        }

        private string CommonBattleInfo(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter();
            for (int part = 0; part < 6; part++)
            {
                // all battles, the last 20, 3v3 ranked all/last 20, 5v5 ranked all/last 20
                List<BattleRecord> list = part >= 2 ? new List<BattleRecord>() : part == 1 && p.History.Count > 20 ? p.History.GetRange(p.History.Count - 20, 20) : p.History;
                float n = System.Math.Max(1, list.Count);
                float kills = 0, deaths = 0, money = 0, towers = 0, soldiers = 0, damage = 0;
                foreach (BattleRecord b in list)
                {
                    kills += b.Kills; deaths += b.Deaths; money += b.Money; towers += b.Towers; soldiers += b.Soldiers; damage += b.Damage;
                }
                float kda = list.Count == 0 ? 0 : kills / System.Math.Max(1, deaths);
                w.Float(list.Count == 0 ? 0 : 50).Float(damage / n).Float(list.Count == 0 ? 0 : 1 / (1 + deaths / n)).Float(towers / n).Float(money / n).Float(kda);
                w.Float(0).Float(soldiers / n).Float(towers);
                w.Int(0).Int(0).Int(0).Int(0);
            }
            c.Send(1, 145, w);
            return "battle averages over " + p.History.Count + " battles";
        }

        private string BattleData(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            int from = System.Math.Max(0, p.History.Count - 10);
            PacketWriter w = new PacketWriter();
            w.Byte(p.History.Count - from);
            for (int i = p.History.Count - 1; i >= from; i--)
            {
                BattleRecord b = p.History[i];
                w.Int(b.HeroId).Byte(b.Win ? 1 : 2).Byte(b.Mode).Int(b.Kills).Int(b.Deaths).Int(0);
                for (int k = 0; k < 6; k++) w.Int(0);
                w.Int(b.Damage).Int(0).Int(b.Money).Int(b.Towers).Int(b.Soldiers).Int(0).Int(p.ServerId).Int(b.CombatId).Int(b.Time);
            }
            c.Send(1, 146, w);
            return (p.History.Count - from) + " recent battles";
        }

        private string Rename(Connection c, PacketReader r)
        {
            string name = r.Fixed(32).Trim();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int result = 0;
            string how = null;
            DepotItem card = p.FindItem(Catalogue.ItemRenameCard);
            if (name.Length == 0 || name.Length > 16) result = ERR_BAD_NAME;
            else if (W.FindPlayerByName(name) != null) result = ERR_NAME_TAKEN;
            else if (card == null && p.Credit < Catalogue.RenameCost) result = ERR_NO_MONEY;
            if (result != 0)
            {
                c.Send(1, 111, new PacketWriter().Int(result));
                return "refused: '" + name + "' (" + (result == ERR_NO_MONEY ? "no rename card and too few diamonds" : result == ERR_NAME_TAKEN ? "taken" : "bad name") + ")";
            }
            if (card != null)
            {
                TakeItem(p, card, 1);
                how = "a rename card";
            }
            else
            {
                Pay(p, Catalogue.CREDIT, Catalogue.RenameCost);
                how = Catalogue.RenameCost + " diamonds";
            }
            string old = p.Name;
            p.Name = name;
            c.Send(1, 111, new PacketWriter().Int(0).BString(name));
            NotifyFriendsOfName(p, old);
            return old + " is now " + name + " (for " + how + ")";
        }

        private string Frames(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter();
            w.Short(p.Frames.Count);
            foreach (int f in p.Frames)
            {
                w.Int(f).Int(0).Int(p.CreateTime);
            }
            c.Send(1, 58, w);
            return p.Frames.Count + " frames";
        }

        private string SetFrame(Connection c, PacketReader r)
        {
            int head = r.Int();
            int rank = r.Int();
            int loading = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            foreach (int f in new[] { head, rank, loading })
            {
                if (f > 0 && !p.Frames.Contains(f))
                {
                    c.Send(1, 60, new PacketWriter().Int(ERR_NOT_FOUND).Int(f));
                    return "refused: frame " + f + " is not owned";
                }
            }
            // the client sends the three frames in use, 0 for none
            p.HeadFrame = head;
            p.RankFrame = rank;
            p.LoadingFrame = loading;
            c.Send(1, 60, new PacketWriter().Int(0).Int(0));
            return "frames: head " + p.HeadFrame + ", rank " + p.RankFrame + ", loading " + p.LoadingFrame;
        }

        private string UpdateSummoner(Connection c, PacketReader r)
        {
            int icon = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            string how = "preset icon " + icon;
            if (icon == 0 && r.Has(2))
            {
                int len = r.Short();
                r.Bytes(System.Math.Min(len, r.Left));
                icon = 10000 + p.CharId;
                how = "uploaded picture of " + len + " bytes as icon " + icon;
            }
            if (icon <= 0)
            {
                c.Send(1, 105, new PacketWriter().Byte(0));
                return "refused: no icon";
            }
            p.Head = icon;
            c.Send(1, 105, new PacketWriter().Byte(1).Int(icon));
            SendProperty(p, 1003, icon);
            return how;
        }

        private string Country(Connection c, PacketReader r)
        {
            int country = r.Int();
            int op = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            p.Country = country;
            c.Send(1, 129, new PacketWriter().Int(0).Int(country));
            return "country " + country + " (op " + op + ")";
        }

        private string Language(Connection c, PacketReader r)
        {
            int lang = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            p.Language = lang;
            c.Send(1, 131, new PacketWriter().Int(0).Byte(lang));
            return "language " + lang;
        }

        private string Tags(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            p.Tags.Clear();
            // the client's UserTag: 1 New (character made less than 3 days ago), 3 Back (away more than 3 days)
            if (World.Now() - p.CreateTime < 3 * 86400) p.Tags.Add(1);
            if (p.LeaveTime != 0 && World.Now() - p.LeaveTime > 3 * 86400) p.Tags.Add(3);
            PacketWriter w = new PacketWriter();
            w.Short(p.Tags.Count);
            foreach (int t in p.Tags)
            {
                w.Short(t);
            }
            c.Send(1, 136, w);
            return p.Tags.Count + " tags: " + string.Join(",", p.Tags);
        }

        /// <summary>Moves a mission on (1001 battles, 1002 wins, 1003 shop buys) and tells the client.</summary>
        public static void AdvanceMission(Player p, int missionId)
        {
            int n;
            p.Missions.TryGetValue(missionId, out n);
            p.Missions[missionId] = n + 1;
            if (p.Online)
            {
                p.Game.Send(1, 50, MissionList(p));
            }
        }

        private static PacketWriter MissionList(Player p)
        {
            PacketWriter w = new PacketWriter();
            List<int[]> open = new List<int[]>();
            foreach (int[] m in Catalogue.Missions)
            {
                if (!p.MissionsTaken.Contains(m[0])) open.Add(m);
            }
            w.Int(open.Count);
            foreach (int[] m in open)
            {
                int n;
                p.Missions.TryGetValue(m[0], out n);
                w.Int(m[0]).Int(System.Math.Min(n, m[1]));
            }
            return w;
        }

        private string Missions(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            c.Send(1, 50, MissionList(p));
            return "mission progress sent";
        }

        private string MissionReward(Connection c, PacketReader r)
        {
            int id = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            int[] m = System.Array.Find(Catalogue.Missions, x => x[0] == id);
            int n;
            p.Missions.TryGetValue(id, out n);
            int result = 0;
            if (m == null) result = ERR_NOT_FOUND;
            else if (p.MissionsTaken.Contains(id)) result = ERR_STATE;
            else if (n < m[1]) result = ERR_LIMIT;
            c.Send(1, 51, new PacketWriter().Int(result).Int(id));
            if (result != 0)
            {
                return "refused: mission " + id + (result == ERR_LIMIT ? " not done (" + n + "/" + m[1] + ")" : " not open");
            }
            p.MissionsTaken.Add(id);
            p.Gold += m[2];
            SendGold(p);
            return "mission " + id + " reward: " + m[2] + " gold";
        }

        private string SuggestConfig(Connection c, PacketReader r)
        {
            PacketWriter w = new PacketWriter();
            // id, kind (ReqSuggestConfigRev: 1 suggestion page, 2 bug page), text
            w.Short(3);
            w.Int(1).Byte(1).BString("Suggestion");
            w.Int(2).Byte(2).BString("Game problem");
            w.Int(3).Byte(2).BString("Other");
            c.Send(1, 112, w);
            return "3 feedback kinds";
        }

        private string CommitSuggest(Connection c, PacketReader r)
        {
            int type = r.Byte();
            int n = r.UShort();
            for (int i = 0; i < n; i++) r.Int();
            int len = r.Short();
            string text = len > 0 ? r.Fixed(len) : string.Empty;
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (text.Trim().Length == 0)
            {
                c.Send(1, 113, new PacketWriter().Int(ERR_BAD_NAME));
                return "refused: empty feedback";
            }
            W.Feedback.Add(p.Name + ": " + text);
            c.Send(1, 113, new PacketWriter().Int(0));
            return "feedback of kind " + (type - 1) + " kept: " + text;
        }

        private string Share(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            int today = World.Now() / 86400;
            if (p.ShareDay == today)
            {
                c.Send(1, 82, new PacketWriter().Int(ERR_STATE));
                return "refused: share reward already taken today";
            }
            p.ShareDay = today;
            p.Credit += 10;
            SendCredit(p);
            c.Send(1, 82, new PacketWriter().Int(0));
            return "share reward: 10 diamonds";
        }

        private string PrepareSetting(Connection c, PacketReader r)
        {
            int type = r.Byte();
            int hero = r.Int();
            int[] slots = new int[6];
            for (int i = 0; i < 6; i++) slots[i] = r.Int();
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter().Int(0).Byte(type).Int(hero);
            foreach (int s in slots) w.Int(s);
            c.Send(1, 157, w);
            return "build for hero " + hero + " kept";
        }

        private string NewComerNames(Connection c, PacketReader r)
        {
            PacketWriter w = new PacketWriter();
            string[] names = { "Rookie", "Novice", "Sprout" };
            w.Short(names.Length);
            foreach (string n in names)
            {
                w.BString(W.FindPlayerByName(n) == null ? n : n + W.Rand.Next(100, 999));
            }
            c.Send(1, 158, w);
            return names.Length + " free names offered";
        }

        /// <summary>GM text commands: $addgold N, $addcredit N, $addhonor N, $additem ID N, $addhero ID.</summary>
        private string Gm(Connection c, PacketReader r)
        {
            string text = r.BString().Trim();
            Player p = P(c);
            if (p == null) return "refused: no character";
            string[] a = text.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int amountOrId = a.Length > 1 && int.TryParse(a[1], out amountOrId) ? amountOrId : 0;
            int itemCount = a.Length > 2 && int.TryParse(a[2], out itemCount) ? itemCount : 1;
            switch (a.Length > 0 ? a[0].ToLowerInvariant() : string.Empty)
            {
                case "$addgold": p.Gold += amountOrId; SendGold(p); return "gold now " + p.Gold;
                case "$addcredit": p.Credit += amountOrId; SendCredit(p); return "diamonds now " + p.Credit;
                case "$addhonor": p.Honor += amountOrId; SendProperty(p, Catalogue.HONOR, p.Honor); return "honor now " + p.Honor;
                case "$additem": Deliver(p, 4, amountOrId, itemCount); return "item " + amountOrId + " x" + itemCount + " given";
                case "$addhero": Deliver(p, 1, amountOrId, 1); return "hero " + amountOrId + " given";
                default: return "unknown GM command '" + text + "'";
            }
        }
    }
}
