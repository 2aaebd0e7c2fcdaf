// Stand-in for the game's server: rankings (rank 24) and honor lists (honor 31), worked out from every character.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        private void RegisterRank()
        {
            On(24, 1, "GetRankList", RankList);
            On(24, 3, "GetCanChallengeList", ChallengeCandidates);
            On(24, 4, "GetMyRank", (c, r) => { int t = r.Int(); Player p = P(c); if (p == null) return "refused: no character"; c.Send(24, 4, new PacketWriter().Int(t).Int(HonorRank(p)).Int(p.Honor).Int(0)); return "rank " + HonorRank(p) + " with " + p.Honor + " honor"; });
            On(24, 5, "GetRankReward", RankReward);
            On(24, 6, "RankRewardTimeReq", (c, r) => { int left = 86400 - World.Now() % 86400; c.Send(24, 6, new PacketWriter().Int(left)); return left + " s to the next rank reward"; });
            On(24, 7, "GetMyRankXDL", (c, r) => { Player p = P(c); if (p == null) return "refused: no character"; c.Send(24, 7, new PacketWriter().Short(5).Short(System.Math.Max(0, 5 - p.ChallengesToday())).Short(0)); return p.ChallengesToday() + " of 5 challenges used today"; });
            On(24, 8, "GetRankLog", RankLog);
            On(24, 10, "ReqChallengeList", ChallengeOpponent);
            On(31, 1, "ReqHonorLevelInfos", (c, r) => { r.Int(); int s = r.Int(); int e = r.Int(); return HonorList(c, 1, s, e); });
            On(31, 3, "ReqStrongestRankHonor", (c, r) => { int s = r.Int(); int e = r.Int(); return HonorList(c, 3, s, e); });
            On(31, 50, "ReqGodKingRank", (c, r) => { int s = r.Int(); int e = r.Int(); return HonorList(c, 50, s, e); });
            On(31, 51, "RequestKingRank", (c, r) => { int t = r.Byte(); int s = r.Int(); int e = r.Int(); return HonorList(c, 51, s, e, t); });
            On(31, 6, "ReqHeroFightRank", HeroFightRank);
            On(31, 7, "ReqPlayerFightRank", PlayerFightRank);
            On(31, 8, "PrepareBattleEquitRank", (c, r) => { int t = r.Byte(); int h = r.Int(); c.Send(31, 8, new PacketWriter().Int(0).Byte(t).Int(h).Short(0)); return "no builds ranked for hero " + h; });
        }

        /// <summary>Every character, best honor first.</summary>
        private List<Player> ByHonor()
        {
            List<Player> all = new List<Player>(W.Players.Values);
            all.Sort((a, b) => a.Honor != b.Honor ? b.Honor.CompareTo(a.Honor) : a.CharId.CompareTo(b.CharId));
            return all;
        }

        private static List<Player> Slice(List<Player> all, int start, int end)
        {
            start = System.Math.Max(1, start);
            end = end <= 0 ? all.Count : System.Math.Min(end, all.Count);
            return start > end ? new List<Player>() : all.GetRange(start - 1, end - start + 1);
        }

        private string RankList(Connection c, PacketReader r)
        {
            int type = r.Int();
            int start = r.Int();
            int end = r.Int();
            List<Player> all = ByHonor();
            List<Player> part = Slice(all, start, end);
            PacketWriter w = new PacketWriter().Int(type).Int(all.Count).Int(part.Count);
            foreach (Player p in part)
            {
                w.Int(p.CharId).Int(all.IndexOf(p) + 1).Fixed(p.Name, 64).Int(p.Honor).Int(0);
            }
            c.Send(24, 1, w);
            return "ranks " + start + "-" + end + ": " + part.Count + " of " + all.Count;
        }

        private string ChallengeCandidates(Connection c, PacketReader r)
        {
            Player me = P(c);
            if (me == null) return "refused: no character";
            List<Player> all = ByHonor();
            int at = all.IndexOf(me);
            List<Player> list = all.GetRange(System.Math.Max(0, at - 5), System.Math.Min(5, at));
            PacketWriter w = new PacketWriter().Byte(list.Count);
            foreach (Player p in list)
            {
                byte[] name = System.Text.Encoding.UTF8.GetBytes(p.Name);
                w.Int(p.CharId).Int(all.IndexOf(p) + 1).Byte(name.Length).Bytes(name).Int(p.Honor).Short(Level(p)).Byte(Status(p)).Byte(p.Head);
            }
            c.Send(24, 3, w);
            return list.Count + " players above to challenge";
        }

        /// <summary>The daily rank reward: gold by place, once a day.</summary>
        private string RankReward(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            int today = World.Now() / 86400;
            int rank = HonorRank(p);
            int gold = rank == 1 ? 1000 : rank <= 3 ? 500 : 200;
            if (p.RankRewardDay == today)
            {
                c.Send(24, 5, new PacketWriter().Byte(0));
                return "rank reward already taken today";
            }
            p.RankRewardDay = today;
            p.Gold += gold;
            SendGold(p);
            c.Send(24, 5, new PacketWriter().Byte(1).Byte(1).Int(Catalogue.GOLD).Int(gold));
            return "rank " + rank + " reward: " + gold + " gold";
        }

        private string RankLog(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            List<BattleRecord> list = p.History.FindAll(b => b.Mode == 3 || b.Mode == 4);
            PacketWriter w = new PacketWriter().Byte(list.Count);
            foreach (BattleRecord b in list)
            {
                w.Byte(b.Win ? 1 : 0).Int(b.Money).Int(0).Int(b.Time).BString(p.Name).BString("challenger");
            }
            c.Send(24, 8, w);
            return list.Count + " challenge records";
        }

        private string ChallengeOpponent(Connection c, PacketReader r)
        {
            Player me = P(c);
            if (me == null) return "refused: no character";
            List<Player> all = ByHonor();
            int at = all.IndexOf(me);
            if (at <= 0)
            {
                c.Send(24, 10, new PacketWriter().Int(0).Byte(1));
                return "no one above to challenge";
            }
            Player o = all[at - 1];
            c.Send(24, 10, new PacketWriter().Int(0).Byte(0).Int(Level(o)).Int(o.Power).Int(50).Int(5).Byte(o.Head).BString(o.Name));
            return "next opponent " + o.Name + " (rank " + at + ")";
        }

        private void WriteHonorRow(PacketWriter w, Player p, int rank, int kind)
        {
            w.Int(p.CharId).Int(p.Honor).Int(rank).Int(p.Wins).Int(p.BattleTimes).Int(0).BString(p.Name).Int(p.HeadFrame);
            if (kind != 1) w.Int(p.Head).Int(p.ServerId);
            w.Int(p.Country);
        }

        private string HonorList(Connection c, int sub, int start, int end, int type = 0)
        {
            Player me = P(c);
            if (me == null) return "refused: no character";
            List<Player> all = ByHonor();
            if (sub == 1)
            {
                // The friends' honor list: the player and their friends.
                all = all.FindAll(p => p == me || me.Friends.Contains(p.CharId));
            }
            List<Player> part = Slice(all, start, end);
            PacketWriter w = new PacketWriter();
            if (sub == 51) w.Byte(type);
            w.Short(part.Count);
            foreach (Player p in part) WriteHonorRow(w, p, all.IndexOf(p) + 1, sub);
            if (sub == 1) w.Short(1);
            c.Send(31, sub, w);
            return part.Count + " honor rows";
        }

        private string HeroFightRank(Connection c, PacketReader r)
        {
            int hero = r.Int();
            int start = r.Int();
            int end = r.Int();
            List<Player> all = new List<Player>(W.Players.Values);
            all = all.FindAll(p => p.History.Exists(b => b.HeroId == hero));
            all.Sort((a, b) => b.History.FindAll(x => x.HeroId == hero && x.Win).Count.CompareTo(a.History.FindAll(x => x.HeroId == hero && x.Win).Count));
            List<Player> part = Slice(all, start, end);
            PacketWriter w = new PacketWriter().Int(hero).Byte(part.Count);
            foreach (Player p in part)
            {
                List<BattleRecord> games = p.History.FindAll(x => x.HeroId == hero);
                int wins = games.FindAll(x => x.Win).Count;
                int kills = 0, deaths = 0;
                foreach (BattleRecord b in games) { kills += b.Kills; deaths += b.Deaths; }
                w.Int(p.CharId).Short(p.ServerId).Int(p.Head).Int(p.HeadFrame).Int(p.Country).BString(p.Name).Int(wins * 10 + games.Count)
                    .Float((float)kills / System.Math.Max(1, deaths)).Int(wins).Int(all.IndexOf(p) + 1);
            }
            c.Send(31, 6, w);
            return part.Count + " players ranked with hero " + hero;
        }

        private string PlayerFightRank(Connection c, PacketReader r)
        {
            int start = r.Int();
            int end = r.Int();
            List<Player> all = new List<Player>(W.Players.Values);
            all.Sort((a, b) => b.Wins != a.Wins ? b.Wins.CompareTo(a.Wins) : a.CharId.CompareTo(b.CharId));
            List<Player> part = Slice(all, start, end);
            PacketWriter w = new PacketWriter().Byte(part.Count);
            foreach (Player p in part)
            {
                List<OwnedHero> best = new List<OwnedHero>(p.Heroes);
                best.Sort((a, b) => b.UseTimes.CompareTo(a.UseTimes));
                w.Int(p.CharId).Short(p.ServerId).Int(p.Head).Int(p.HeadFrame).Int(p.Country).BString(p.Name).Int(p.Wins * 10 + p.BattleTimes);
                for (int i = 0; i < 3; i++) w.Int(i < best.Count ? best[i].HeroId : 0);
                w.Int(all.IndexOf(p) + 1);
            }
            c.Send(31, 7, w);
            return part.Count + " players ranked by fights";
        }
    }
}
