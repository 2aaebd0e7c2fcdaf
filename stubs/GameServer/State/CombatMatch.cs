// Stand-in for the game's server: one battle from the match request to the result.
using System.Collections.Generic;
using GameServer.Net;

namespace GameServer.State
{
    /// <summary>One actor of the battle as PvpRoleInitRev lists it.</summary>
    public class CombatActor
    {
        public int ActorId;
        public int RoleId;
        public int TeamId;
        public int SpawnId;
        public int RespawnId;
        public int DepotRoleId;
        public bool Dead;
        /// <summary>Where the actor was first seen (its spawn point), used for revives.</summary>
        public bool Seen;
        public float X;
        public float Z;
        /// <summary>Where the actor is now (its spawn point, then the client's moves), for ranges.</summary>
        public float PosX;
        public float PosZ;
        public int Level = 1;
        public int Exp;
        /// <summary>When a fallen hero comes back (ms clock); a bought revive comes sooner.</summary>
        public long ReviveAt;
        /// <summary>The actor's current enemy (towers), 0 for none.</summary>
        public int Target;
        /// <summary>A player's hero's score: heroes killed, deaths, soldiers killed, the gold of its kills, damage dealt.</summary>
        public int Kills;
        public int Deaths;
        public int SoldierKills;
        public int Money;
        public int Damage;
    }

    /// <summary>
    /// Another player of a team (or room) that plays one combat together: the combat is opened for
    /// the first member (CombatMatch.CharId); each other one logs in with its own sign and picks its own hero.
    /// </summary>
    public class CombatMate
    {
        public int CharId;
        public int Sign;
        public int TeamId = CombatMatch.PlayerTeam;
        public Connection Combat;
        public int HeroId;
        public int HeroInstance;
        public bool Confirmed;
        public bool Loaded;
    }

    public class CombatMatch
    {
        public enum Phase { Matching, Selecting, Loading, Fighting, Ended }

        public int Id;
        public int Sign;
        public int CombatMod;
        public int MapId;
        public int PlayerMode;
        public int CharId;
        /// <summary>A level against the computer, run by the client (main 19), not by the combat server.</summary>
        public bool Pve;
        public Phase State = Phase.Matching;
        public Connection Combat;
        /// <summary>The other players of the team or room in this combat.</summary>
        public List<CombatMate> Mates = new List<CombatMate>();
        public int HeroId;
        public int HeroInstance;
        public bool Confirmed;
        public bool Loaded;
        public int StartTime;
        public int EndTime;
        public int WinTeam;
        public int NextEffect = 1;
        public List<CombatActor> Actors = new List<CombatActor>();
        /// <summary>Skill levels by (actor id &lt;&lt; 32 | skill id), raised by UpgradeHeroSkill.</summary>
        public Dictionary<long, int> SkillLevels = new Dictionary<long, int>();
        /// <summary>A surrender vote is running.</summary>
        public bool Capitulating;
        /// <summary>Effect instances: instance id to (target actor, effect id, source actor, param).</summary>
        public Dictionary<int, int[]> Effects = new Dictionary<int, int[]>();
        /// <summary>Battle bags by actor id: slot to (item instance id, item model).</summary>
        public Dictionary<int, Dictionary<int, int[]>> Bags = new Dictionary<int, Dictionary<int, int[]>>();
        /// <summary>HP and max HP by actor id: the role's numbers at the start, then the damage, heals and attribute syncs.</summary>
        public Dictionary<int, int[]> Hp = new Dictionary<int, int[]>();
        /// <summary>When each attacker (tower) may attack next, by actor id (ms clock).</summary>
        public Dictionary<int, long> NextAttack = new Dictionary<int, long>();
        /// <summary>Buildings (towers and bases) each team lost.</summary>
        public int[] BuildingsLost = new int[4];

        public const int PlayerTeam = 1;
        public const int EnemyTeam = 2;

        public CombatActor Actor(int actorId)
        {
            foreach (CombatActor a in Actors)
            {
                if (a.ActorId == actorId) return a;
            }
            return null;
        }
    }
}
