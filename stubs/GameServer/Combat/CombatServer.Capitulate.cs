// Stand-in for the game's server: the surrender vote of the combat server.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Combat
{
    /// <summary>
    /// Surrender: the server opens it at the battle's start (50/22 with the cooldown left, none);
    /// a player's proposal (50/23) is his agreeing vote, and every vote goes to the players of his
    /// team (50/28). When every player of the team agreed, the surrender notice (50/34 type 9) goes
    /// out and the team loses (BattleEndReason.Capitulate); a refusal ends the vote, and the team
    /// may propose again after the cooldown (CapitulateButton.CDTIME).
    /// </summary>
    public partial class CombatServer
    {
        public const int CAPITULATE_CD = 120;
        public const int END_CAPITULATE = 6;        // BattleEndReason.Capitulate
        public const int NOTICE_CAPITULATE = 9;     // BattleNoticePVP.BossNoticeType.CapitulateNotice

        /// <summary>The running votes (team to its agreeing heroes), and when each team may propose again, by combat.</summary>
        private readonly Dictionary<CombatMatch, Dictionary<int, List<int>>> mVotes = new Dictionary<CombatMatch, Dictionary<int, List<int>>>();
        private readonly Dictionary<CombatMatch, Dictionary<int, long>> mCapitulateAfter = new Dictionary<CombatMatch, Dictionary<int, long>>();

        private void StartCapitulate(CombatMatch m)
        {
            mVotes[m] = new Dictionary<int, List<int>>();
            mCapitulateAfter[m] = new Dictionary<int, long>();
            ToAll(m, 22, new PacketWriter().Byte(0));
        }

        private string Propose(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            CombatActor hero = HeroOf(m, c);
            long after;
            if (mVotes[m].ContainsKey(hero.TeamId) || (mCapitulateAfter[m].TryGetValue(hero.TeamId, out after) && after > World.NowMs()))
            {
                return "refused: team " + hero.TeamId + " votes already or waits for its cooldown";
            }
            mVotes[m][hero.TeamId] = new List<int>();
            m.Capitulating = true;
            return "team " + hero.TeamId + " surrender proposed; " + Vote(m, hero, true);
        }

        private string Choice(Connection c, PacketReader r)
        {
            int choice = r.Byte();
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            CombatActor hero = HeroOf(m, c);
            if (!mVotes[m].ContainsKey(hero.TeamId)) return "refused: no vote running";
            return Vote(m, hero, choice == 1);
        }

        /// <summary>One player's vote: told to his team; carried when all the team's players agreed.</summary>
        private string Vote(CombatMatch m, CombatActor hero, bool agree)
        {
            List<CombatActor> team = PlayerHeroes(m).FindAll(x => x.TeamId == hero.TeamId);
            PacketWriter w = new PacketWriter().Short(hero.ActorId).Byte(agree ? 1 : 0);
            if (m.Combat != null && HeroOf(m).TeamId == hero.TeamId) m.Combat.Send(50, 28, w);
            foreach (CombatMate x in m.Mates)
            {
                if (x.TeamId == hero.TeamId && x.Combat != null) x.Combat.Send(50, 28, w);
            }
            List<int> votes = mVotes[m][hero.TeamId];
            if (!agree)
            {
                mVotes[m].Remove(hero.TeamId);
                m.Capitulating = mVotes[m].Count > 0;
                mCapitulateAfter[m][hero.TeamId] = World.NowMs() + CAPITULATE_CD * 1000L;
                return "actor " + hero.ActorId + " refused: team " + hero.TeamId + " fights on";
            }
            if (!votes.Contains(hero.ActorId)) votes.Add(hero.ActorId);
            if (votes.Count < team.Count) return "actor " + hero.ActorId + " agreed, " + votes.Count + " of " + team.Count;
            mVotes[m].Clear();
            ToAll(m, 34, new PacketWriter().Short(hero.ActorId).Byte(NOTICE_CAPITULATE));
            int win = hero.TeamId == CombatMatch.PlayerTeam ? CombatMatch.EnemyTeam : CombatMatch.PlayerTeam;
            return "actor " + hero.ActorId + " agreed, team " + hero.TeamId + " surrenders; " + EndBattle(m, win, END_CAPITULATE, "surrender");
        }
    }
}
