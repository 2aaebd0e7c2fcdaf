// Stand-in for the game's server: match making (main 19) and the battle result on the game server.
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    public partial class GameServer
    {
        /// <summary>Seconds from the match request to the match being found.</summary>
        public const double MATCH_SECONDS = 2;

        private void RegisterMatch()
        {
            On(19, 1, "JoinCombatReq", JoinCombat);
            On(19, 2, "RequestCancelMatch", CancelMatch);
            On(19, 3, "ReqCombatChallenge", (c, r) => { r.Int(); r.Int(); int m = r.Byte(); return JoinAs(c, 3, 1, m, "ladder challenge"); });
            On(19, 4, "ReqChallengePlayer", (c, r) => { int map = r.Int(); int m = r.Byte(); return JoinAs(c, 4, map, m, "challenge"); });
            On(19, 5, "GetBattleAward", BattleAward);
            On(1, 78, "UserPvpCombat", PvpCombatResult);
        }

        private string JoinCombat(Connection c, PacketReader r)
        {
            int combatMod = r.Int();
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
        }

        private string BattleAward(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            // The battle reward is paid out with the result; there is nothing more to take.
            c.Send(19, 5, new PacketWriter().Int(ERR_STATE));
            return "nothing to take";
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
