// Stand-in for the game's server: match making (main 19) and the battle result on the game server.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        /// <summary>Seconds from the match request to the match being found.</summary>
        public const double MATCH_SECONDS = 2;
        /// <summary>Stamina a level against the computer costs.</summary>
        public const int PVE_POWER = 6;
        /// <summary>The match type of a level against the computer (RemoteCombatMode.PVEMATCH): the client runs it.</summary>
        public const int PVE_MATCH = 3;

        private void RegisterMatch()
        {
            On(19, 1, "JoinCombatReq", JoinCombat);
            On(19, 2, "RequestCancelMatch", CancelMatch);
            On(19, 3, "ReqCombatChallenge", (c, r) => { r.Int(); r.Int(); int m = r.Byte(); return JoinAs(c, 3, 1, m, "ladder challenge"); });
            On(19, 4, "ReqChallengePlayer", PveStart);
            On(19, 73, "PveSelectHero", PveSelect);
            On(19, 74, "PveConfigHeroSelect", PveConfirm);
            On(19, 77, "PveQuitpve", PveQuit);
            On(19, 23, "PveBattleEnd", PveEnd);
            On(19, 5, "GetBattleAward", BattleAward);
            On(1, 78, "UserPvpCombat", PvpCombatResult);
        }

        private string JoinCombat(Connection c, PacketReader r)
        {
            int combatMod = r.Int();
            if (combatMod == PVE_MATCH) return PveStart(c, r);
            int mapId = r.Int();
            int mode = r.Byte();
            return JoinAs(c, combatMod, mapId, mode, "match");
        }

        /// <summary>
        /// Puts the player in the queue: 19/1 JoinCombatReqRev now, and when the match is found
        /// 19/72 CombatServerInfoRev with the combat server's address and the login sign.
        /// </summary>
        private string JoinAs(Connection c, int combatMod, int mapId, int mode, string what)
        {
            GameSession s = S(c);
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (s.Account.NeedsActivation)
            {
                SendError(c, ERR_NOT_ACTIVE);
                return "refused: account not activated";
            }
            if (p.CombatId != 0)
            {
                SendError(c, ERR_STATE);
                return "refused: already in combat " + p.CombatId;
            }
            CombatMatch m = new CombatMatch();
            m.Id = W.NextId();
            m.Sign = W.Rand.Next(100000, 999999);
            m.CombatMod = combatMod;
            m.MapId = mapId;
            m.PlayerMode = mode;
            m.CharId = p.CharId;
            W.Combats[m.Id] = m;
            p.CombatId = m.Id;
            c.Send(19, 1, new PacketWriter().Byte(combatMod).Int((int)MATCH_SECONDS));
            Scheduler.After(MATCH_SECONDS, c.ToString(), () => MatchFound(m));
            return what + " mode " + combatMod + " map " + mapId + " players " + mode + ": queued as combat " + m.Id;
        }

        /// <summary>
        /// A team (or a room) queues as one: one combat for all of them, opened for the first member;
        /// each other member gets its own login sign and its team (a room's second team plays against it).
        /// </summary>
        private string JoinTogether(List<Player> members, List<int> teams, int combatMod, int mapId, int mode, string what)
        {
            for (int i = members.Count - 1; i >= 0; i--)
            {
                if (!members[i].Online)
                {
                    members.RemoveAt(i);
                    teams.RemoveAt(i);
                }
            }
            Player first = members[0];
            string done = JoinAs(first.Game, combatMod, mapId, mode, what);
            CombatMatch m;
            if (!W.Combats.TryGetValue(first.CombatId, out m) || m.CharId != first.CharId || m.State != CombatMatch.Phase.Matching) return done;
            for (int i = 1; i < members.Count; i++)
            {
                Player p = members[i];
                if (p.CombatId != 0) continue;
                m.Mates.Add(new CombatMate { CharId = p.CharId, Sign = W.Rand.Next(100000, 999999), TeamId = teams[i] });
                p.CombatId = m.Id;
                p.Game.Send(19, 1, new PacketWriter().Byte(combatMod).Int((int)MATCH_SECONDS));
                done += ", " + p.Name + " with them";
            }
            return done;
        }

        private string MatchFound(CombatMatch m)
        {
            Player p = W.GetPlayer(m.CharId);
            if (m.State != CombatMatch.Phase.Matching || p == null || p.CombatId != m.Id)
            {
                return null;
            }
            if (!p.Online)
            {
                EndMatch(m);
                return "combat " + m.Id + " dropped: player off line";
            }
            m.State = CombatMatch.Phase.Selecting;
            PacketWriter w = new PacketWriter();
            w.Fixed("127.0.0.1", 32).Int(mCfg.CombatPort).Int(m.Sign).Byte(0).Int(m.Id);
            p.Game.Send(19, 72, w);
            foreach (CombatMate x in m.Mates)
            {
                Player mp = W.GetPlayer(x.CharId);
                if (mp.Online) mp.Game.Send(19, 72, new PacketWriter().Fixed("127.0.0.1", 32).Int(mCfg.CombatPort).Int(x.Sign).Byte(0).Int(m.Id));
            }
            // The team goes into its combat: the client forgot the team when its match began
            // (GroupInvitePanel hides and clears it), so the team ends here with no notice.
            Group g = GroupOf(p);
            if (g != null && m.Mates.Count > 0)
            {
                foreach (int id in g.Members) W.GetPlayer(id).GroupId = 0;
                W.Groups.Remove(g.Id);
            }
            return "19/72 CombatServerInfo: combat " + m.Id + " found for " + p.Name + ", combat server 127.0.0.1:" + mCfg.CombatPort + " sign " + m.Sign;
        }

        private string CancelMatch(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            CombatMatch m;
            int result = 1;
            if (W.Combats.TryGetValue(p.CombatId, out m) && m.State == CombatMatch.Phase.Matching)
            {
                EndMatch(m);
                result = 0;
            }
            c.Send(19, 2, new PacketWriter().Int(result));
            return result == 0 ? "match " + m.Id + " cancelled" : "refused: not matching";
        }

        public void EndMatch(CombatMatch m)
        {
            m.State = CombatMatch.Phase.Ended;
            W.Combats.Remove(m.Id);
            Player p = W.GetPlayer(m.CharId);
            if (p != null && p.CombatId == m.Id)
            {
                p.CombatId = 0;
            }
            foreach (CombatMate x in m.Mates)
            {
                Player mp = W.GetPlayer(x.CharId);
                if (mp != null && mp.CombatId == m.Id) mp.CombatId = 0;
            }
        }

        /// <summary>
        /// A battle against the computer on a level (map): the client runs it, the server keeps
        /// the hero pick and pays the result. 19/42 PVEInitRev and 19/75 PveTeamInfoRev open the
        /// hero select.
        /// </summary>
        private string PveStart(Connection c, PacketReader r)
        {
            int map = r.Int();
            int mode = r.Byte();
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (p.CombatId != 0)
            {
                SendError(c, ERR_STATE);
                return "refused: already in combat " + p.CombatId;
            }
            if (p.Power < PVE_POWER)
            {
                SendError(c, ERR_NO_MONEY);
                return "refused: stamina " + p.Power + ", " + PVE_POWER + " needed";
            }
            CombatMatch m = new CombatMatch { Id = W.NextId(), CombatMod = mode, MapId = map, CharId = p.CharId, Pve = true, State = CombatMatch.Phase.Selecting };
            W.Combats[m.Id] = m;
            p.CombatId = m.Id;
            c.Send(19, 42);
            PacketWriter w = new PacketWriter().Int(m.Id).Int(map).Byte(2).Byte(1).Byte(1);
            w.Int(p.CharId).Short(p.ServerId).Int(p.Head).Fixed(p.Name, 32).Int(HonorRank(p));
            w.Byte(2).Byte(1).Int(COMPUTER_CHAR).Short(p.ServerId).Int(0).Fixed(COMPUTER_NAME, 32).Int(0);
            c.Send(19, 75, w);
            return "level " + map + " against the computer: combat " + m.Id + ", picking a hero";
        }

        private CombatMatch PveOf(Player p)
        {
            CombatMatch m;
            return p != null && W.Combats.TryGetValue(p.CombatId, out m) && m.Pve ? m : null;
        }

        private string PveSelect(Connection c, PacketReader r)
        {
            int hero = r.Int();
            r.Int();
            r.Int();
            Player p = P(c);
            CombatMatch m = PveOf(p);
            if (m == null || m.State != CombatMatch.Phase.Selecting) return "refused: not picking a hero";
            OwnedHero h = p.FindHero(hero);
            if (h == null && System.Array.IndexOf(Catalogue.WeekFreeHeroes, hero) < 0) return "refused: hero " + hero + " is not owned";
            m.HeroId = hero;
            m.HeroInstance = h != null ? h.InstanceId : 0;
            c.Send(19, 73);
            return p.Name + " picks hero " + hero;
        }

        private string PveConfirm(Connection c, PacketReader r)
        {
            Player p = P(c);
            CombatMatch m = PveOf(p);
            if (m == null || m.State != CombatMatch.Phase.Selecting) return "refused: not picking a hero";
            if (m.HeroId == 0)
            {
                m.HeroId = p.Heroes[0].HeroId;
                m.HeroInstance = p.Heroes[0].InstanceId;
            }
            m.State = CombatMatch.Phase.Fighting;
            m.StartTime = World.Now();
            c.Send(19, 74);
            PacketWriter w = new PacketWriter().Byte(2).Int(1).Int(m.HeroId).Int(p.CharId).Int(m.HeroInstance).Int(0);
            w.Int(1).Int(COMPUTER_HERO).Int(COMPUTER_CHAR).Int(0).Int(0).Float(1f);
            c.Send(19, 76, w);
            return p.Name + " starts level " + m.MapId + " with hero " + m.HeroId;
        }

        private string PveQuit(Connection c, PacketReader r)
        {
            Player p = P(c);
            CombatMatch m = PveOf(p);
            if (m == null) return "refused: no level running";
            EndMatch(m);
            return p.Name + " leaves level " + m.MapId;
        }

        /// <summary>The end of a level: the client reports, the server pays (win 100 gold, 10 honor, first win of the day 200 more; stamina spent).</summary>
        private string PveEnd(Connection c, PacketReader r)
        {
            int combat = r.Int();
            int result = r.Int();
            r.Int(); r.Int(); r.Int();
            int kills = r.Int();
            int killed = r.Int();
            int time = r.Int();
            int score = r.Byte();
            Player p = P(c);
            CombatMatch m = PveOf(p);
            if (m == null || m.Id != combat || m.State != CombatMatch.Phase.Fighting) return "refused: no level " + combat + " running";
            bool win = result == 1;
            bool first = win && !p.History.Exists(b => b.Win && b.Mode == 100 && b.Time / 86400 == World.Now() / 86400);
            int gold = win ? 100 : 30;
            int honor = win ? 10 : 0;
            int firstGold = first ? 200 : 0;
            p.Gold += gold + firstGold;
            p.Honor += honor;
            p.Power = System.Math.Max(0, p.Power - PVE_POWER);
            p.BattleTimes++;
            if (win) p.Wins++;
            p.History.Add(new BattleRecord { CombatId = m.Id, HeroId = m.HeroId, Win = win, Mode = 100, Kills = kills, Deaths = killed, Time = m.StartTime, Seconds = time });
            SendGold(p);
            SendProperty(p, Catalogue.HONOR, p.Honor);
            c.Send(1, 67, new PacketWriter().Int(p.Power).Int(0));
            c.Send(19, 23, new PacketWriter().Int(m.Id).Int(win ? 100 : 40).Int(gold).Int(score).Int(0).Int(honor).Int(firstGold));
            AdvanceMission(p, 1001);
            if (win) AdvanceMission(p, 1002);
            EndMatch(m);
            return "level " + m.MapId + (win ? " won" : " lost") + ": +" + (gold + firstGold) + " gold, +" + honor + " honor, stamina " + p.Power;
        }

        private string BattleAward(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (p.AwardGold == 0)
            {
                // A level's reward is paid out with its result; there is nothing more to take.
                c.Send(19, 5, new PacketWriter().Int(ERR_STATE));
                return "nothing to take";
            }
            // A battle's gold is taken with its reward: the whole of it for BATTLE_POWER stamina, half without.
            bool power = p.Power >= BATTLE_POWER;
            int gold = power ? p.AwardGold : p.AwardGold / 2;
            if (power) p.Power -= BATTLE_POWER;
            p.Gold += gold;
            p.AwardGold = 0;
            SendGold(p);
            c.Send(1, 67, new PacketWriter().Int(p.Power).Int(power ? 2 : 0));
            c.Send(19, 5, new PacketWriter().Int(0));
            return "+" + gold + " gold, stamina " + p.Power;
        }

        /// <summary>
        /// Main 78: a result the player has not seen yet (its battle ended while the combat socket
        /// was gone) is sent once as 1/78 PvpCombatResultRev; otherwise nothing is pending.
        /// </summary>
        private string PvpCombatResult(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            if (p.PendingResult == null)
            {
                return "no pending result";
            }
            c.Send(1, 78, p.PendingResult);
            p.PendingResult = null;
            return "pending battle result sent";
        }
    }
}
