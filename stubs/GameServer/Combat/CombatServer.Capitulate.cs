// Stand-in for the game's server: the surrender vote of the combat server.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Combat
{
    /// <summary>
    /// Surrender: the server opens it at the battle's start (50/22 with the cooldown left, none);
    /// a player's proposal (50/23) is his agreeing vote and every vote goes to the team (50/28).
    /// When every player of the team agreed, the surrender notice (50/34 type 9) goes out and the
    /// team loses (BattleEndReason.Capitulate); a refusal ends the vote, and the team may propose
    /// again after the cooldown (CapitulateButton.CDTIME).
    /// </summary>
    public partial class CombatServer
    {
        public const int CAPITULATE_CD = 120;
        public const int END_CAPITULATE = 6;        // BattleEndReason.Capitulate
        public const int NOTICE_CAPITULATE = 9;     // BattleNoticePVP.BossNoticeType.CapitulateNotice

        /// <summary>The running vote's agreeing players, and when the team may propose again, by combat.</summary>
        private readonly Dictionary<CombatMatch, List<int>> mVotes = new Dictionary<CombatMatch, List<int>>();
        private readonly Dictionary<CombatMatch, long> mCapitulateAfter = new Dictionary<CombatMatch, long>();

        private void StartCapitulate(CombatMatch m)
        {
            mVotes.Remove(m);
            mCapitulateAfter[m] = 0;
            m.Combat.Send(50, 22, new PacketWriter().Byte(0));
        }

        private string Propose(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            long after;
            if (!mCapitulateAfter.TryGetValue(m, out after) || mVotes.ContainsKey(m) || after > World.NowMs())
            {
                return "refused: surrender not open (a vote runs or the cooldown is on)";
            }
            mVotes[m] = new List<int>();
            m.Capitulating = true;
            return "surrender proposed; " + Vote(m, HeroOf(m), true);
        }

        private string Choice(Connection c, PacketReader r)
        {
            int choice = r.Byte();
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting || !mVotes.ContainsKey(m)) return "refused: no vote running";
            return Vote(m, HeroOf(m), choice == 1);
        }

        /// <summary>One player's vote: told to the team; carried when all the team's players agreed.</summary>
        private string Vote(CombatMatch m, CombatActor hero, bool agree)
        {
            m.Combat.Send(50, 28, new PacketWriter().Short(hero.ActorId).Byte(agree ? 1 : 0));
            List<int> votes = mVotes[m];
            if (!agree)
            {
                mVotes.Remove(m);
                m.Capitulating = false;
                mCapitulateAfter[m] = World.NowMs() + CAPITULATE_CD * 1000L;
                return "actor " + hero.ActorId + " refused: the team fights on";
            }
            if (!votes.Contains(m.CharId)) votes.Add(m.CharId);
            // The team's players: the one player of this battle.
            if (votes.Count < 1) return "actor " + hero.ActorId + " agreed";
            mVotes.Remove(m);
            m.Combat.Send(50, 34, new PacketWriter().Short(hero.ActorId).Byte(NOTICE_CAPITULATE));
            return "actor " + hero.ActorId + " agreed, vote carried; " + EndBattle(m, CombatMatch.EnemyTeam, END_CAPITULATE, "surrender");
        }
    }
}
