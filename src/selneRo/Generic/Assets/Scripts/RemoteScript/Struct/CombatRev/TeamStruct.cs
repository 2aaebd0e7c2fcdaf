/*
 * Defines the records decoded from combat snapshots: team totals, a reconnect summary of teams and
 * players, buffs, runes, unit state for heroes and soldiers, pickup boxes and skills. Each reading
 * constructor pulls its fields from a BaseStructRev in wire order. Container types build their
 * children by passing the same reader down, so a parent's later fields are read only after every
 * child has consumed its own. Child lists are driven by counts read just before them.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

#pragma warning disable 0067;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    /// <summary>
    /// Per-team totals as sent in a combat snapshot.
    /// </summary>
    class TeamInfo
    {
        public TeamInfo()
        {

        }
        /// <summary>
        /// Layout: byte team id, short money, one byte each for kills, deaths and assists, then a
        /// short soldier-kill count. The byte fields therefore range from 0 to 255.
        /// </summary>
        public TeamInfo(BaseStructRev mRev)
        {
            TeamId = mRev.ReadByte();
            Money = mRev.ReadShort();
            Kill = mRev.ReadByte();
            Dead = mRev.ReadByte();
            Assists = mRev.ReadByte();
            KillSolider = mRev.ReadShort();
        }
        public int TeamId
        {
            get;
            private set;
        }
        public int Money
        {
            get;
            private set;
        }
        public int Score
        {
            get;
            private set;
        }
        public int Kill
        {
            get;
            private set;
        }
        public int Dead
        {
            get;
            private set;
        }
        public int Assists
        {
            get;
            private set;
        }
        public int KillSolider
        {
            get;
            private set;
        }
    }
    /// <summary>
    /// Reconnect summary: int combat id, byte map id, a short-counted list of teams, then the main
    /// player id after all teams.
    /// </summary>
    class ReconnCombatInfo
    {
        public ReconnCombatInfo(BaseStructRev mRev)
        {
            Id = mRev.ReadInt();
            MapId = mRev.ReadByte();

            // A count of zero or less leaves the list empty, and the main player id is read next.
            int teamCount = mRev.ReadShort();
            // teamInfos is created by its field initializer before this body runs, so Clear acts
            // on an existing list.
            teamInfos.Clear();
            for (int i = 0; i < teamCount; ++i)
            {
                // TeamInfo here is the nested ReconnCombatInfo.TeamInfo, not the top-level
                // team-totals class of the same name. Each team reads all of its players before
                // the next team starts.
                TeamInfo teaminfo = new TeamInfo(mRev);
                teamInfos.Add(teaminfo);
            }
            // This is read only after the last team and its players, so any change to a nested
            // layout shifts this value.
            MainPlayerId = mRev.ReadInt();
        }
        public int Id
        {
            get;
            protected set;
        }
        public int MapId
        {
            get;
            protected set;
        }
        /// <summary>
        /// TeamInfos returns this list itself, so callers share it and can change it.
        /// </summary>
        private List<TeamInfo> teamInfos = new List<TeamInfo>();
        public List<TeamInfo> TeamInfos
        {
            get
            {
                return teamInfos;
            }
        }
        public int MainPlayerId 
        {
            get;
            protected set;
        }
        /// <summary>
        /// Team entry in the reconnect summary: byte id, int sourceId, then a short-counted list of
        /// players.
        /// </summary>
        public class TeamInfo
        {
            public TeamInfo(BaseStructRev mRev)
            {
                Id = mRev.ReadByte();
                sourceId = mRev.ReadInt();
                int playerCount = mRev.ReadShort();
                playerInfos.Clear();
                for (int i = 0; i < playerCount; ++i)
                {
                    PlayerInfo playerInfo = new PlayerInfo(mRev);
                    playerInfos.Add(playerInfo);
                }
            }
            public byte Id
            {
                get;
                protected set;
            }
            public int sourceId
            {
                get;
                protected set;
            }
            private List<PlayerInfo> playerInfos = new List<PlayerInfo>();
            public List<PlayerInfo> PlayerInfos
            {
                get
                {
                    return playerInfos;
                }
            }
            /// <summary>
            /// Player entry: int id, a short-counted list of inscriptions, each an int item id and
            /// a short duration, then an int effect id.
            /// </summary>
            public class PlayerInfo
            {
                public PlayerInfo(BaseStructRev mRev)
                {
                    Id = mRev.ReadInt();

                    charInsList.Clear();
                    int insCount = mRev.ReadShort();
                    for (int i = 0; i < insCount; ++i)
                    {
                        int itemId = mRev.ReadInt();
                        int time = mRev.ReadShort();

                        CharInscription charIns = new CharInscription();
                        charIns.ItemID = itemId;
                        charIns.Duration = time;
                        // Adds through CharInsList, which returns the same charInsList field that
                        // was cleared above.
                        CharInsList.Add(charIns);
                    }
                    EffectID = mRev.ReadInt();

                }
                public int Id
                {
                    get;
                    protected set;
                }
                public string Name
                {
                    get;
                    protected set;
                }
                public int Temp
                {
                    get;
                    protected set;
                }
                private List<CharInscription> charInsList = new List<CharInscription>();
                public List<CharInscription> CharInsList
                {
                    get
                    {
                        return charInsList;
                    }
                }
                public int EffectID
                {
                    get;
                    protected set;
                }
            }
        }
    }

    /// <summary>
    /// Buff record of five ints: id, effect id, creator id, creator team id and time. The unit
    /// readers treat id 0 as an instant entry rather than a keyed buff.
    /// </summary>
    class BuffInfo
    {
        public BuffInfo()
        {

        }
        public BuffInfo(BaseStructRev mRev)
        {
            Id = mRev.ReadInt();
            EffectId = mRev.ReadInt();
            CreatorId = mRev.ReadInt();
            CreatorTeamId = mRev.ReadInt();
            Time = mRev.ReadInt();
        }
        public int Id
        {
            get;
            private set;
        }
        public int EffectId
        {
            get;
            private set;
        }
        public int CreatorId
        {
            get;
            protected set;
        }
        public int CreatorTeamId
        {
            get;
            protected set;
        }
        public int Time
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Player id followed by a short-counted list of int rune indexes.
    /// </summary>
    class RuneInfo
    {
        public RuneInfo()
        {

        }
        public RuneInfo(BaseStructRev mRev)
        {
            PlayerId = mRev.ReadInt();

            int RuneIndexcount = mRev.ReadShort();
            runes.Clear();
            for (int i = 0; i < RuneIndexcount; ++i)
            {
                int RuneIndex = mRev.ReadInt();
                runes.Add(RuneIndex);

            }
        }
        public int PlayerId
        {
            get;
            private set;
        }
        private List<int> runes = new List<int>();
        public List<int> Runes
        {
            get
            {
                return runes;
            }
        }
    }

    /// <summary>
    /// Unit state shared by heroes and soldiers. Subclasses fill the protected setters and
    /// collections from their own wire layouts.
    /// </summary>
    class UnitInfo
    {
        /// <summary>
        /// Buffs keyed by id. Only the first buff with a given nonzero id is kept.
        /// </summary>
        protected Dictionary<int, BuffInfo> buffInfos = new Dictionary<int, BuffInfo>();
        /// <summary>
        /// Buffs with id 0, kept in arrival order with no deduplication.
        /// </summary>
        protected List<BuffInfo> instantlist = new List<BuffInfo>();
        protected List<int> abilitlist = new List<int>();
        public UnitInfo()
        {

        }
        public UnitInfo(BaseStructRev mRev)
        {
        }
        public int Id
        {
            get;
            protected set;
        }
        public int RoleId
        {
            get;
            protected set;
        }
        public int SpawnPoint
        {
            get;
            protected set;
        }
        public int skinId 
        { 
            get; 
            protected set; 
        }
        public int weaponId 
        { 
            get; 
            protected set; 
        }
        public int effectId 
        { 
            get; 
            protected set; 
        }
        public int TeamId
        {
            get;
            protected set;
        }
        public int PlayerId
        {
            get;
            protected set;
        }
        public int Type
        {
            get;
            protected set;
        }
        public byte Status
        {
            get;
            protected set;
        }
        public int Target
        {
            get;
            protected set;
        }
        public int Level
        {
            get;
            protected set;
        }
        public int X
        {
            get;
            protected set;
        }
        public int Y
        {
            get;
            protected set;
        }
        public int Z
        {
            get;
            protected set;
        }
        public int Money
        {
            get;
            protected set;
        }
        public int Hp
        {
            get;
            protected set;
        }
        public int Mp
        {
            get;
            protected set;
        }
        public int Xp
        {
            get;
            protected set;
        }
        public int Exp
        {
            get;
            protected set;
        }
        public int HpMax
        {
            get;
            protected set;
        }
        public int MpMax
        {
            get;
            protected set;
        }
        public int XpMax
        {
            get;
            protected set;
        }
        public byte SkillPoint
        {
            get;
            protected set;
        }
        public byte ChangeState
        {
            get;
            protected set;
        }
        public int ChangeIntanceid
        {
            get;
            protected set;
        }
        public int KillHeros
        {
            get;
            protected set;
        }
        public int KilledNum
        {
            get;
            protected set;
        }
        public int KillSolider
        {
            get;
            protected set;
        }
        public int AssistNum
        {
            get;
            protected set;
        }
        public Dictionary<int, BuffInfo> BuffInfos
        {
            get
            {
                return buffInfos;
            }
        }
        public List<BuffInfo> InstantLists
        {
            get
            {
                return instantlist;
            }
        }
        public List<int> AbilitList
        {
            get
            {
                return abilitlist;
            }
        }
        public int AbilitCounter
        {
            get;
            protected set;
        }
    }

    /// <summary>
    /// Full hero state, with most fields read as ints, plus packages and skills.
    /// </summary>
    class HeroUnitInfo : UnitInfo
    {
        private List<UpdateBackPackItemRev> pkgInfos = new List<UpdateBackPackItemRev>();
        private List<PlayerSkillInfo> skillInfos = new List<PlayerSkillInfo>();
        /// <summary>
        /// Layout: ints for id, change instance id, role, skin, weapon, team, player, depot role
        /// and type; byte status; ints for target, x, y, z, money, hp, mp, xp, exp and the three
        /// maxima. Then come four shorts of kill stats, two package lists, buffs, a skill point
        /// byte, skills and the relive cooldown.
        /// </summary>
        public HeroUnitInfo(BaseStructRev mRev)
        {
            Id = mRev.ReadInt();
            ChangeIntanceid = mRev.ReadInt();
            RoleId = mRev.ReadInt();

            skinId = mRev.ReadInt();
            weaponId = mRev.ReadInt();

            TeamId = mRev.ReadInt();
            PlayerId = mRev.ReadInt();
            DepotRoleId = mRev.ReadInt();
            Type = mRev.ReadInt();
            Status = mRev.ReadByte();
            Target = mRev.ReadInt();
            X = mRev.ReadInt();
            Y = mRev.ReadInt();
            Z = mRev.ReadInt();
            Money = mRev.ReadInt();
            Hp = mRev.ReadInt();
            Mp = mRev.ReadInt();
            Xp = mRev.ReadInt();
            Exp = mRev.ReadInt();
            HpMax = mRev.ReadInt();
            MpMax = mRev.ReadInt();
            XpMax = mRev.ReadInt();

            KillHeros = mRev.ReadShort();
            KilledNum = mRev.ReadShort();
            AssistNum = mRev.ReadShort();
            KillSolider = mRev.ReadShort();

            int pkgCount = mRev.ReadShort();
            pkgInfos.Clear();
            for (int i = 0; i < pkgCount; ++i)
            {
                UpdateBackPackItemRev depotItem = new UpdateBackPackItemRev();
                depotItem.Read(mRev);
                pkgInfos.Add(depotItem);
            }
            // The second package list is appended after the first without clearing, so PkgInfos
            // holds both in order; for example, counts of 3 and 2 give five entries.
            pkgCount = mRev.ReadShort();
            for (int i = 0; i < pkgCount; ++i)
            {
                UpdateBackPackItemRev depotItem = new UpdateBackPackItemRev();
                depotItem.Read(mRev);
                pkgInfos.Add(depotItem);
            }

            // For example, buff ids 0, 5, 5, 0 give two instant entries and one keyed buff, which
            // is the first one with id 5.
            int buffCounter = mRev.ReadShort();
            buffInfos.Clear();
            for (int i = 0; i < buffCounter; ++i)
            {
                BuffInfo buff = new BuffInfo(mRev);
                // Every id 0 entry goes to the instant list; keying them by id would keep only
                // one.
                if (buff.Id == 0)
                {
                    instantlist.Add(buff);
                }
                else if (!buffInfos.ContainsKey(buff.Id))
                {
                    // The ContainsKey check above keeps Dictionary.Add from throwing on a repeated
                    // id, which would abort the whole read.
                    buffInfos.Add(buff.Id, buff);
                }
            }

            SkillPoint = mRev.ReadByte();
            int skillCounter = mRev.ReadShort();
            skillInfos.Clear();
            for (int i = 0; i < skillCounter; i++)
            {
                PlayerSkillInfo skillInfo = new PlayerSkillInfo(mRev);
                skillInfos.Add(skillInfo);
            }

            // The relive cooldown is the last hero field.
            ReliveCDTime = mRev.ReadInt();
        }
        public int DepotRoleId
        {
            get;
            protected set;
        }
        public List<UpdateBackPackItemRev> PkgInfos
        {
            get
            {
                return pkgInfos;
            }
        }
        public List<PlayerSkillInfo> SkillInfos
        {
            get
            {
                return skillInfos;
            }
        }
        public int ReliveCDTime
        {
            get;
            protected set;
        }
    }

    /// <summary>
    /// Soldier state uses narrower fields than heroes: short id, int role, short spawn point, bytes
    /// for team, type and status, short target, byte level, short x and z, short hp and max hp,
    /// then the same buff list as heroes.
    /// </summary>
    class SoliderUnitInfo : UnitInfo
    {
        public SoliderUnitInfo(BaseStructRev mRev)
        {
            Id = mRev.ReadShort();
            RoleId = mRev.ReadInt();
            SpawnPoint = mRev.ReadShort();
            TeamId = mRev.ReadByte();
            Type = mRev.ReadByte();
            Status = mRev.ReadByte();
            Target = mRev.ReadShort();
            Level = mRev.ReadByte();
            X = mRev.ReadShort();
            // No y coordinate is sent for soldiers, so it is fixed at 0.
            Y = 0;
            Z = mRev.ReadShort();
            Hp = mRev.ReadShort();
            HpMax = mRev.ReadShort();

            int buffCounter = mRev.ReadShort();
            buffInfos.Clear();
            for (int i = 0; i < buffCounter; ++i)
            {
                BuffInfo buff = new BuffInfo(mRev);
                if (buff.Id == 0)
                {
                    instantlist.Add(buff);
                }
                else if (!buffInfos.ContainsKey(buff.Id))
                {
                    buffInfos.Add(buff.Id, buff);
                }
            }
        }
    }

    /// <summary>
    /// Pickup box: short instance id, int box id, then float x and z; no y is carried.
    /// </summary>
    class PickUpBoxUnit
    {
        public PickUpBoxUnit(BaseStructRev mRev)
        {
            mIntanceID = mRev.ReadShort();
            BoxID = mRev.ReadInt();
            Posx = mRev.ReadFloat();
            Posz = mRev.ReadFloat();
        }

        public int BoxID
        {
            get;
            private set;
        }
        public int mIntanceID
        {
            get;
            private set;
        }
        public float Posx
        {
            get;
            private set;
         }
        public float Posz
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Skill state: int id, byte level, byte skill index and int last use time.
    /// </summary>
    class PlayerSkillInfo
    {
        public PlayerSkillInfo()
        {
        }
        public PlayerSkillInfo(BaseStructRev mRev)
        {
            Id = mRev.ReadInt();
            Level = mRev.ReadByte();
            SkillIndex = mRev.ReadByte();
            LastUseTime = mRev.ReadInt();
        }
        public int Id
        {
            get;
            private set;
        }
        public int Level
        {
            get;
            private set;
        }
        public byte SkillIndex
        {
            get;
            private set;
        }
        public int LastUseTime
        {
            get;
            private set;
        }
    }
}
