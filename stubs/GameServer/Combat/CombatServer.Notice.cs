// Stand-in for the game's server: the kill notices of the combat server.
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Combat
{
    /// <summary>
    /// A hero's death is told to every player (50/75 PVPBattleNoticeRev: killer, its team, the dead,
    /// its team, the kind): the battle's first is the first blood, a hero that kills again before
    /// it dies counts its kills (2 double, 3 triple, 4 ultra, 5 and on rampage), and killing a
    /// hero on such a run shuts it down. Towers falling are told by the client itself.
    /// </summary>
    public partial class CombatServer
    {
        // BattleNoticePVP.ServerNoticeType
        public const int FIRST_BLOOD = 0;
        public const int NORMAL_KILL = 1;
        public const int RAMPAGE = 5;
        public const int SHUT_DOWN = 14;

        /// <summary>Hero deaths so far, and each actor's kills of heroes since its last death, by combat.</summary>
        private readonly Dictionary<CombatMatch, Dictionary<int, int>> mRuns = new Dictionary<CombatMatch, Dictionary<int, int>>();

        /// <summary>The kind of notice a hero's death gives (null: no notice, the dead is no hero).</summary>
        public static int? KillKind(Dictionary<int, int> runs, bool firstDeath, int killer, int dead)
        {
            int deadRun;
            runs.TryGetValue(dead, out deadRun);
            runs[dead] = 0;
            int run;
            runs.TryGetValue(killer, out run);
            runs[killer] = ++run;
            if (firstDeath) return FIRST_BLOOD;
            if (deadRun >= 2) return SHUT_DOWN;
            return run <= 1 ? NORMAL_KILL : System.Math.Min(run, RAMPAGE);
        }

        /// <summary>Called as an actor falls (Kill).</summary>
        private void KillNotice(CombatMatch m, int killer, int killerTeam, CombatActor dead)
        {
            if (!AnyPlayer(m) || RoleType(dead) != 0) return;
            Dictionary<int, int> runs;
            bool first = !mRuns.TryGetValue(m, out runs);
            if (first)
            {
                runs = new Dictionary<int, int>();
                mRuns[m] = runs;
            }
            int kind = KillKind(runs, first, killer, dead.ActorId).Value;
            ToAll(m, 75, new PacketWriter().Int(killer).Int(killerTeam).Int(dead.ActorId).Int(dead.TeamId).Byte(kind));
            Log.Line(Name, "50/75 PVPBattleNotice: actor " + killer + " killed hero " + dead.ActorId + ", kind " + kind);
        }
    }
}
