/*
 * Keeps the client's record of one battle at a time and translates between its own map and team
 * modes and the server's match types. GetRemoteMode turns a map mode and a team mode into a match
 * type. SetRemoteMode and GetMapModeAndTeamMode run the same table backwards: the first writes the
 * modes and the second only returns them. Init messages record the combat id, map id and start
 * time and fetch the reporter data, and team messages rebuild the team dictionary and tell
 * LevelInfoManager which team the local player is on or, in PVP, whether they are spectating. The
 * lookup methods scan that dictionary, so they give null or -1 until a team message has arrived,
 * and GetActiveHeroID also needs creatList to be set.
 */
using System;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.OB;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat
{
    using CharactorData = xGameData.Charactor.CharactorData;
    /// <summary>
    /// Singleton holding the client-side state of the current battle: the map, team and
    /// player-count modes and how they map to the server's match types, the teams and fighters
    /// taking part, the local player's team or spectator status, and the extra battle-shop items.
    /// Dispose only empties the collections, so the same instance is reused for the next battle.
    /// </summary>
    public class CombatDataRemoteManager : TSingleton<CombatDataRemoteManager>,
        IDisposable
    {
        /// <summary>
        /// The constructor sets comBatModel directly rather than through MapMode, so _combatMapMode
        /// keeps its zero default until MapMode is assigned, and RemoteMode is computed from that
        /// zero value, not from PVE, until then.
        /// </summary>
        public CombatDataRemoteManager()
        {
            // Before any server message arrives, the defaults are a single-player PVE battle on
            // map 1.
            comBatModel = CombatModel.PVE;
            PlayerNumberMode = CombatPlayerNumberMode.ONE;
            // The field is written directly because mapId has no setter. Only the two init
            // messages change it after this.
            _mapid = 1;
        }

        /// <summary>
        /// Only UpdatePveInitMsg and UpdatePvpInitMsg assign this. It is also the key passed to
        /// CombatReporterDataManager for the battle's reporter data.
        /// </summary>
        public int combatId { get; private set; }

        /// <summary>
        /// IsMainTeamLeader compares this with the local player's charId, so the value passed in as
        /// mainteamid is treated as a character id. Only UpdatePvpInitMsg assigns it, and neither
        /// PVE messages nor Dispose reset it, so after a PVP battle it keeps that battle's value.
        /// </summary>
        public int MainUserTeamId = 0;

        /// <summary>
        /// The hero the local player picked, recorded when a join-combat request goes out.
        /// </summary>
        public int CurHeroId { get; set; }

        public bool BReStartConnect = true;
        public bool ArmyIsPause = false;
        private bool _combatUILoadComplete = false;
        /// <summary>
        /// Starts at 1 and is replaced by each init message. Outside this class it is read only
        /// through mapId, which can overwrite it in PVE.
        /// </summary>
        private int _mapid = 1;
        /// <summary>
        /// Teams keyed by their teamid. Each team message rebuilds it from scratch, Dispose empties
        /// it, and every team and fighter lookup in this class reads it.
        /// </summary>
        private Dictionary<int, CombatTeamInfo> _mTeamList = new Dictionary<int, CombatTeamInfo>();
        /// <summary>
        /// Example: after UpdatePvpInitMsg with mapid 7 and MapMode LEAGUE, mapId returns 7.
        /// Setting MapMode to PVE and reading mapId again returns 1 and replaces the stored 7 with
        /// 1, so switching back to LEAGUE also reads 1.
        /// </summary>
        public int mapId
        {
            // In PVE this getter always returns 1 and also overwrites the stored id. A map id set
            // by UpdatePveInitMsg is therefore never visible while MapMode is PVE.
            get
            {
                if (this._combatMapMode == CombatMapMode.PVE)
                {
                    _mapid = 1;
                }
                return _mapid;
            }
        }

        /// <summary>
        /// GetCombatCharByHeroInstanceID picks its lookup from this value, not from MapMode. With
        /// the public setter it can be changed without MapMode changing.
        /// </summary>
        public CombatModel comBatModel { get; set; }

        /// <summary>
        /// Holds Unity's Time.time from the last init message, in seconds. Subtracting it from the
        /// current Time.time gives the seconds since that message.
        /// </summary>
        public float combatStarteTime { get; private set; }

        public float rankParam { get; set; }
        public TSimpleNotifier<int> ConnectedNum = new TSimpleNotifier<int>(0);

        //--------------------------------------------------
        //--怪物boss数据
        //-------------------------------------------------
        public List<CharactorHelper.CharactorCreateInfo> creatList;

        //----------------------------------------------------
        /// <summary>
        /// 副本数据
        /// </summary>
        public bool BReset = false;

        /// <summary>
        /// A plain flag with no side effects. Dispose does not reset it, so it keeps its value into
        /// the next battle until something assigns it again.
        /// </summary>
        public bool CombatUILoadComplete
        {
            get { return _combatUILoadComplete; }
            set { _combatUILoadComplete = value; }
        }

        /// <summary>
        /// Written only by the MapMode setter within this class. Assigning the field directly would
        /// skip the update of comBatModel.
        /// </summary>
        private CombatMapMode _combatMapMode;
        public CombatMapMode MapMode
        {
            get { return _combatMapMode; }
            // Setting MapMode also sets comBatModel. TUTORIAL counts as PVE and every other map
            // mode counts as PVP, so comBatModel should not be set separately after MapMode or the
            // two can disagree.
            set
            {
                this._combatMapMode = value;
                if (value == CombatMapMode.PVE || value == CombatMapMode.TUTORIAL)
                {
                    comBatModel = CombatModel.PVE;
                }
                else
                {
                    // Example: setting MIRROR makes comBatModel PVP, so
                    // GetCombatCharByHeroInstanceID then matches CombatCharInfo.InstanceId instead
                    // of going through the live character's RoleID.
                    comBatModel = CombatModel.PVP;
                }
            }
        }

        private CombatTeamMode _combatTeamMdoe;
        /// <summary>
        /// Unlike MapMode, setting this changes nothing else, and RemoteMode is recomputed from it
        /// on every read.
        /// </summary>
        public CombatTeamMode TeamMode
        {
            get { return _combatTeamMdoe; }
            set { this._combatTeamMdoe = value; }
        }
        private CombatPlayerNumberMode _combatPlayerNumMode;
        /// <summary>
        /// GetRemoteMode never reads this. Within this class only the constructor and SetRemoteMode
        /// assign it, and GetCombatPlayerNumberMode can derive the same value from the map mode
        /// alone.
        /// </summary>
        public CombatPlayerNumberMode PlayerNumberMode
        {
            get { return _combatPlayerNumMode; }
            set { this._combatPlayerNumMode = value; }
        }

        /// <summary>
        /// Computed on every read and never cached, so it follows MapMode and TeamMode as they
        /// change. Example: MapMode MIRROR with TeamMode ROOM gives PVP_ROOM_3V3.
        /// </summary>
        public RemoteCombatMode RemoteMode
        {
            get
            {
                return GetRemoteMode(MapMode, TeamMode);
            }
        }

        /// <summary>
        /// Turns the local map mode and team mode into the server's match type. Each map mode has
        /// its own fallback for team modes it does not list. For example, PVP with an unlisted team
        /// mode gives PVPLEAGUE, and PRO with one gives PVP_3V3_PRO. The final else branch handles
        /// SUPER and any map mode not tested above.
        /// </summary>
        public RemoteCombatMode GetRemoteMode(CombatMapMode mapMode, CombatTeamMode teamMode)
        {
            // TUTORIAL and PVE ignore the team mode entirely.
            if (mapMode == CombatMapMode.TUTORIAL)
                return RemoteCombatMode.PVETUTORIAL;
            else if (mapMode == CombatMapMode.PVE)
                return RemoteCombatMode.PVEMATCH;
            else if (mapMode == CombatMapMode.PVP)
            {
                // Example: PVP with FORMATION gives CHALLENGE, and SetRemoteMode(CHALLENGE) gives
                // back PVP with FORMATION.
                if (teamMode == CombatTeamMode.DEFAULT)
                    return RemoteCombatMode.PVPMATCH;
                else if (teamMode == CombatTeamMode.FORMATION)
                    return RemoteCombatMode.CHALLENGE;
                else if (teamMode == CombatTeamMode.ROOM)
                    return RemoteCombatMode.PVP_ROOM_1V1;
                else
                    return RemoteCombatMode.PVPLEAGUE;
            }
            else if (mapMode == CombatMapMode.LEAGUE)
            {
                // RANK is not listed here and reaches TIANTI through the else branch.
                // SetRemoteMode(TIANTI) gives LEAGUE with RANK, so the pair maps back to the same
                // type.
                if (teamMode == CombatTeamMode.DEFAULT)
                    return RemoteCombatMode.PVPLEAGUE;
                else if (teamMode == CombatTeamMode.FORMATION)
                    return RemoteCombatMode.PVP_TEAM;
                else if (teamMode == CombatTeamMode.ROOM)
                    return RemoteCombatMode.PVP_ROOM_2V2;
                else
                    return RemoteCombatMode.TIANTI;
            }
            else if (mapMode == CombatMapMode.MIRROR)
            {
                // MIRROR lists all three robot team modes. RANK reaches TIANTI_TEAM through the
                // else branch, and SetRemoteMode maps TIANTI_TEAM back to MIRROR with RANK.
                if (teamMode == CombatTeamMode.DEFAULT)
                    return RemoteCombatMode.PVP_3V3;
                else if (teamMode == CombatTeamMode.FORMATION)
                    return RemoteCombatMode.PVP_3V3_TEAM;
                else if (teamMode == CombatTeamMode.ROOM)
                    return RemoteCombatMode.PVP_ROOM_3V3;
                else if (teamMode == CombatTeamMode.ROBOT_RANDOM)
                    return RemoteCombatMode.PVP_3V3_ROBOT;
                else if (teamMode == CombatTeamMode.ROBOT_MATCH)
                    return RemoteCombatMode.PVP_3V3_ROBOT_MATCH;
                else if (teamMode == CombatTeamMode.ROBOT_FORMATION)
                    return RemoteCombatMode.PVP_3V3_ROBOT_TEAM;
                else
                    return RemoteCombatMode.TIANTI_TEAM;
            }
            else if (mapMode == CombatMapMode.GOD_MIRROR)
            {
                // Only DEFAULT and FORMATION are listed. ROOM, RANK or any robot mode on
                // GOD_MIRROR gives TIANTI_TEAM, and SetRemoteMode turns that type into MIRROR
                // rather than GOD_MIRROR, so such a pair does not map back to itself.
                if (teamMode == CombatTeamMode.DEFAULT)
                    return RemoteCombatMode.PVP_GOD_3V3;
                else if (teamMode == CombatTeamMode.FORMATION)
                    return RemoteCombatMode.PVP_GOD_3V3_TEAM;
                else
                    return RemoteCombatMode.TIANTI_TEAM;
            }
            else if (mapMode == CombatMapMode.PRO)
            {
                // PRO is the only map mode that lists WCA, FPL and NEST. Any team mode not listed
                // here gives PVP_3V3_PRO, the same result as DEFAULT.
                if (teamMode == CombatTeamMode.DEFAULT)
                    return RemoteCombatMode.PVP_3V3_PRO;
                else if (teamMode == CombatTeamMode.FORMATION)
                    return RemoteCombatMode.PVP_3V3_PROTEAM;
                else if (teamMode == CombatTeamMode.ROOM)
                    return RemoteCombatMode.PVP_3V3_PROROOM;
                else if (teamMode == CombatTeamMode.WCA)
                    return RemoteCombatMode.PVP_3v3_WCA;
                else if (teamMode == CombatTeamMode.FPL)
                    return RemoteCombatMode.PVP_3v3_FPL;
                else if (teamMode == CombatTeamMode.NEST)
                    return RemoteCombatMode.PVP_3v3_NEST;
                else if (teamMode == CombatTeamMode.CORPS_FORMATION)
                    return RemoteCombatMode.PVP_3V3_CORPS_TEAM;
                else
                    return RemoteCombatMode.PVP_3V3_PRO;
            }
            else if (mapMode == CombatMapMode.STRENGTH_MIRROR)
            {
                // Unlisted team modes, RANK among them, give PVP_5V5, the same as DEFAULT.
                // SetRemoteMode maps PVP_5V5 back to STRENGTH_MIRROR with DEFAULT.
                if (teamMode == CombatTeamMode.DEFAULT)
                    return RemoteCombatMode.PVP_5V5;
                else if (teamMode == CombatTeamMode.FORMATION)
                    return RemoteCombatMode.PVP_5V5_TEAM;
                else if (teamMode == CombatTeamMode.ROOM)
                    return RemoteCombatMode.PVP_ROOM_5V5;
                else if (teamMode == CombatTeamMode.ROBOT_RANDOM)
                    return RemoteCombatMode.PVP_5V5_ROBOT;
                else if (teamMode == CombatTeamMode.ROBOT_MATCH)
                    return RemoteCombatMode.PVP_5V5_ROBOT_MATCH;
                else if (teamMode == CombatTeamMode.ROBOT_FORMATION)
                    return RemoteCombatMode.PVP_5V5_ROBOT_TEAM;
                else
                    return RemoteCombatMode.PVP_5V5;
            }
            else if (mapMode == CombatMapMode.STRENGTH_ADV_MIRROR)
            {
                // Here ROBOT_RANDOM gives the CLONE_ROBOT_MATCH type. ROBOT_MATCH and
                // ROBOT_FORMATION are not listed and fall back to PVP_5V5_CLONE, like DEFAULT.
                if (teamMode == CombatTeamMode.DEFAULT)
                    return RemoteCombatMode.PVP_5V5_CLONE;
                else if (teamMode == CombatTeamMode.FORMATION)
                    return RemoteCombatMode.PVP_5V5_CLONE_TEAM;
                else if (teamMode == CombatTeamMode.ROOM)
                    return RemoteCombatMode.PVP_5V5_CLONE_ROOM;
                else if (teamMode == CombatTeamMode.ROBOT_RANDOM)
                    return RemoteCombatMode.PVP_5V5_CLONE_ROBOT_MATCH;
                else
                    return RemoteCombatMode.PVP_5V5_CLONE;
            }
            else if (mapMode == CombatMapMode.RELAX)
            {
                // As with STRENGTH_ADV_MIRROR, ROBOT_RANDOM gives the RELAX_ROBOT_MATCH type, and
                // any other unlisted team mode gives PVP_5V5_RELAX.
                if (teamMode == CombatTeamMode.DEFAULT)
                    return RemoteCombatMode.PVP_5V5_RELAX;
                else if (teamMode == CombatTeamMode.FORMATION)
                    return RemoteCombatMode.PVP_5V5_RELAX_TEAM;
                else if (teamMode == CombatTeamMode.ROOM)
                    return RemoteCombatMode.PVP_5V5_RELAX_ROOM;
                else if (teamMode == CombatTeamMode.ROBOT_RANDOM)
                    return RemoteCombatMode.PVP_5V5_RELAX_ROBOT_MATCH;
                else
                    return RemoteCombatMode.PVP_5V5_RELAX;
            }
            else
            {
                // This branch covers SUPER and any map mode added later without its own branch.
                // GOLD and FREE are listed only here. Example: SUPER with DEFAULT gives
                // PVP_5V5_PRO, and SetRemoteMode(PVP_5V5_PRO) gives SUPER with DEFAULT.
                if (teamMode == CombatTeamMode.DEFAULT)
                    return RemoteCombatMode.PVP_5V5_PRO;
                else if (teamMode == CombatTeamMode.FORMATION)
                    return RemoteCombatMode.PVP_5V5_PROTEAM;
                else if (teamMode == CombatTeamMode.ROOM)
                    return RemoteCombatMode.PVP_5V5_PROROOM;
                else if (teamMode == CombatTeamMode.CORPS_FORMATION)
                    return RemoteCombatMode.PVP_5V5_CORPS_TEAM;
                else if (teamMode == CombatTeamMode.GOLD)
                    return RemoteCombatMode.PVP_5v5_GOLD;
                else if (teamMode == CombatTeamMode.FREE)
                    return RemoteCombatMode.PVP_5v5_FREE;
                else
                    return RemoteCombatMode.PVP_5V5_PRO;
            }

        }
        /// <summary>
        /// Inverse of GetRemoteMode for the PVP match types. For each case listed here, feeding the
        /// resulting MapMode and TeamMode back into GetRemoteMode returns the same match type.
        /// PVEMATCH, PVETUTORIAL and any unlisted type fall to default and leave all three modes
        /// unchanged. Because the MapMode setter runs here, comBatModel is updated as a side
        /// effect.
        /// </summary>
        public void SetRemoteMode(RemoteCombatMode remoteCombatMode)
        {
            // Every listed case sets a PVP-side map mode, so each of them leaves comBatModel at
            // PVP. Within a case, only the MapMode assignment has a side effect, so the order of
            // the three assignments does not change the result.
            switch (remoteCombatMode)
            {
                // Example: PVPMATCH gives ONE, PVP and DEFAULT, and GetRemoteMode(PVP, DEFAULT)
                // returns PVPMATCH.
                case RemoteCombatMode.PVPMATCH:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.ONE;
                        MapMode = CombatMapMode.PVP;
                        TeamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.CHALLENGE:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.ONE;
                        MapMode = CombatMapMode.PVP;
                        TeamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_ROOM_1V1:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.ONE;
                        MapMode = CombatMapMode.PVP;
                        TeamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.PVPLEAGUE:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.TWO;
                        MapMode = CombatMapMode.LEAGUE;
                        TeamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.TWO;
                        MapMode = CombatMapMode.LEAGUE;
                        TeamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_ROOM_2V2:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.TWO;
                        MapMode = CombatMapMode.LEAGUE;
                        TeamMode = CombatTeamMode.ROOM;
                    }
                    break;
                // RANK is not tested in GetRemoteMode's LEAGUE branch, and LEAGUE with RANK maps
                // back to TIANTI only through that branch's else.
                case RemoteCombatMode.TIANTI:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.TWO;
                        MapMode = CombatMapMode.LEAGUE;
                        TeamMode = CombatTeamMode.RANK;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.MIRROR;
                        TeamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.MIRROR;
                        TeamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_ROOM_3V3:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.MIRROR;
                        TeamMode = CombatTeamMode.ROOM;
                    }
                    break;
                // This always gives MIRROR. GOD_MIRROR's fallback also gives TIANTI_TEAM, but it
                // cannot come back here as GOD_MIRROR.
                case RemoteCombatMode.TIANTI_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.MIRROR;
                        TeamMode = CombatTeamMode.RANK;
                    }
                    break;
                case RemoteCombatMode.PVP_GOD_3V3:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.GOD_MIRROR;
                        TeamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_GOD_3V3_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.GOD_MIRROR;
                        TeamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_PRO:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.PRO;
                        TeamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_PROTEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.PRO;
                        TeamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_PROROOM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.PRO;
                        TeamMode = CombatTeamMode.ROOM;
                    }
                    break;

                // The 3v3 robot types pair with ROBOT_RANDOM, ROBOT_MATCH and ROBOT_FORMATION, in
                // that order. These are the same pairs GetRemoteMode's MIRROR branch tests.
                case RemoteCombatMode.PVP_3V3_ROBOT:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.MIRROR;
                        TeamMode = CombatTeamMode.ROBOT_RANDOM;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_ROBOT_MATCH:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.MIRROR;
                        TeamMode = CombatTeamMode.ROBOT_MATCH;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_ROBOT_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.MIRROR;
                        TeamMode = CombatTeamMode.ROBOT_FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_3v3_WCA:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.PRO;
                        TeamMode = CombatTeamMode.WCA;
                    }
                    break;
                case RemoteCombatMode.PVP_3v3_FPL:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.PRO;
                        TeamMode = CombatTeamMode.FPL;
                    }
                    break;
                case RemoteCombatMode.PVP_3v3_NEST:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.PRO;
                        TeamMode = CombatTeamMode.NEST;
                    }
                    break;
                // SUPER has no branch of its own in GetRemoteMode. GOLD, FREE and the other SUPER
                // pairs below map back through its final else branch.
                case RemoteCombatMode.PVP_5v5_GOLD:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.SUPER;
                        TeamMode = CombatTeamMode.GOLD;
                    }
                    break;
                case RemoteCombatMode.PVP_5v5_FREE:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.SUPER;
                        TeamMode = CombatTeamMode.FREE;
                    }
                    break;

                case RemoteCombatMode.PVP_5V5:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.STRENGTH_MIRROR;
                        TeamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.STRENGTH_MIRROR;
                        TeamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                // The PRO-named 5v5 types use SUPER, not PRO. PRO is used only by the 3v3 types,
                // and GetCombatPlayerNumberMode gives FIVE for SUPER and THREE for PRO, which
                // agrees with the counts set here.
                case RemoteCombatMode.PVP_5V5_PRO:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.SUPER;
                        TeamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_PROTEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.SUPER;
                        TeamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_ROOM_5V5:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.STRENGTH_MIRROR;
                        TeamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_PROROOM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.SUPER;
                        TeamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_ROBOT_MATCH:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.STRENGTH_MIRROR;
                        TeamMode = CombatTeamMode.ROBOT_MATCH;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_ROBOT_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.STRENGTH_MIRROR;
                        TeamMode = CombatTeamMode.ROBOT_FORMATION;
                    }
                    break;

                case RemoteCombatMode.PVP_3V3_CORPS_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.PRO;
                        TeamMode = CombatTeamMode.CORPS_FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_CORPS_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.SUPER;
                        TeamMode = CombatTeamMode.CORPS_FORMATION;
                    }
                    break;
                // The CLONE match types use THREE players even though their names say 5V5. This
                // agrees with GetCombatPlayerNumberMode, which maps STRENGTH_ADV_MIRROR to THREE.
                case RemoteCombatMode.PVP_5V5_CLONE:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.STRENGTH_ADV_MIRROR;
                        TeamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_CLONE_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.STRENGTH_ADV_MIRROR;
                        TeamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_CLONE_ROOM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.STRENGTH_ADV_MIRROR;
                        TeamMode = CombatTeamMode.ROOM;
                    }
                    break;
                // The team mode is ROBOT_RANDOM, not ROBOT_MATCH, to match GetRemoteMode's
                // STRENGTH_ADV_MIRROR branch, which maps ROBOT_RANDOM to this type.
                case RemoteCombatMode.PVP_5V5_CLONE_ROBOT_MATCH:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.THREE;
                        MapMode = CombatMapMode.STRENGTH_ADV_MIRROR;
                        TeamMode = CombatTeamMode.ROBOT_RANDOM;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_RELAX:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.RELAX;
                        TeamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_RELAX_TEAM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.RELAX;
                        TeamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_RELAX_ROOM:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.RELAX;
                        TeamMode = CombatTeamMode.ROOM;
                    }
                    break;
                // The team mode is ROBOT_RANDOM, for the same reason as the CLONE robot type:
                // GetRemoteMode's RELAX branch maps ROBOT_RANDOM to RELAX_ROBOT_MATCH.
                case RemoteCombatMode.PVP_5V5_RELAX_ROBOT_MATCH:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.RELAX;
                        TeamMode = CombatTeamMode.ROBOT_RANDOM;
                    }
                    break;
                // ROBOT_RANDOM on STRENGTH_MIRROR pairs with this type, while ROBOT_MATCH and
                // ROBOT_FORMATION pair with the two types above.
                case RemoteCombatMode.PVP_5V5_ROBOT:
                    {
                        PlayerNumberMode = CombatPlayerNumberMode.FIVE;
                        MapMode = CombatMapMode.STRENGTH_MIRROR;
                        TeamMode = CombatTeamMode.ROBOT_RANDOM;
                    }
                    break;
                // Nothing is assigned here, so calling this with PVEMATCH after a PVP battle
                // leaves MapMode, TeamMode and comBatModel at their PVP values.
                default:
                    break;
            }
        }
        /// <summary>
        /// Same mapping as SetRemoteMode, but it changes no state and does not touch the
        /// player-count mode. Unlisted match types, the PVE ones included, return PVE with DEFAULT.
        /// </summary>
        public void GetMapModeAndTeamMode(RemoteCombatMode remoteCombatMode, out CombatMapMode mapMode, out CombatTeamMode teamMode)
        {
            // The defaults are assigned before the switch because C# requires out parameters to be
            // set on every path. They are also what the default case returns.
            mapMode = CombatMapMode.PVE;
            teamMode = CombatTeamMode.DEFAULT;
            // The cases must stay pair for pair in step with SetRemoteMode. A match type added to
            // one switch and not the other makes the two methods disagree on that type.
            switch (remoteCombatMode)
            {
                // Example: PVPMATCH gives PVP with DEFAULT, and no player-count mode is produced.
                case RemoteCombatMode.PVPMATCH:
                    {
                        mapMode = CombatMapMode.PVP;
                        teamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.CHALLENGE:
                    {
                        mapMode = CombatMapMode.PVP;
                        teamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_ROOM_1V1:
                    {
                        mapMode = CombatMapMode.PVP;
                        teamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.PVPLEAGUE:
                    {
                        mapMode = CombatMapMode.LEAGUE;
                        teamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_TEAM:
                    {
                        mapMode = CombatMapMode.LEAGUE;
                        teamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_ROOM_2V2:
                    {
                        mapMode = CombatMapMode.LEAGUE;
                        teamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.TIANTI:
                    {
                        mapMode = CombatMapMode.LEAGUE;
                        teamMode = CombatTeamMode.RANK;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3:
                    {
                        mapMode = CombatMapMode.MIRROR;
                        teamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_TEAM:
                    {
                        mapMode = CombatMapMode.MIRROR;
                        teamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_ROOM_3V3:
                    {
                        mapMode = CombatMapMode.MIRROR;
                        teamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.TIANTI_TEAM:
                    {
                        mapMode = CombatMapMode.MIRROR;
                        teamMode = CombatTeamMode.RANK;
                    }
                    break;
                case RemoteCombatMode.PVP_GOD_3V3:
                    {
                        mapMode = CombatMapMode.GOD_MIRROR;
                        teamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_GOD_3V3_TEAM:
                    {
                        mapMode = CombatMapMode.GOD_MIRROR;
                        teamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_PRO:
                    {
                        mapMode = CombatMapMode.PRO;
                        teamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_PROTEAM:
                    {
                        mapMode = CombatMapMode.PRO;
                        teamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_PROROOM:
                    {
                        mapMode = CombatMapMode.PRO;
                        teamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_ROBOT:
                    {
                        mapMode = CombatMapMode.MIRROR;
                        teamMode = CombatTeamMode.ROBOT_RANDOM;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_ROBOT_MATCH:
                    {
                        mapMode = CombatMapMode.MIRROR;
                        teamMode = CombatTeamMode.ROBOT_MATCH;
                    }
                    break;
                case RemoteCombatMode.PVP_3V3_ROBOT_TEAM:
                    {
                        mapMode = CombatMapMode.MIRROR;
                        teamMode = CombatTeamMode.ROBOT_FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_3v3_WCA:
                    {
                        mapMode = CombatMapMode.PRO;
                        teamMode = CombatTeamMode.WCA;
                    }
                    break;
                case RemoteCombatMode.PVP_3v3_FPL:
                    {
                        mapMode = CombatMapMode.PRO;
                        teamMode = CombatTeamMode.FPL;
                    }
                    break;
                case RemoteCombatMode.PVP_3v3_NEST:
                    {
                        mapMode = CombatMapMode.PRO;
                        teamMode = CombatTeamMode.NEST;
                    }
                    break;
                // GOLD and FREE appear only with SUPER, as in SetRemoteMode and in GetRemoteMode's
                // final else branch.
                case RemoteCombatMode.PVP_5v5_GOLD:
                    {
                        mapMode = CombatMapMode.SUPER;
                        teamMode = CombatTeamMode.GOLD;
                    }
                    break;
                case RemoteCombatMode.PVP_5v5_FREE:
                    {
                        mapMode = CombatMapMode.SUPER;
                        teamMode = CombatTeamMode.FREE;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5:
                    {
                        mapMode = CombatMapMode.STRENGTH_MIRROR;
                        teamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_TEAM:
                    {
                        mapMode = CombatMapMode.STRENGTH_MIRROR;
                        teamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_PRO:
                    {
                        mapMode = CombatMapMode.SUPER;
                        teamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_PROTEAM:
                    {
                        mapMode = CombatMapMode.SUPER;
                        teamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_ROOM_5V5:
                    {
                        mapMode = CombatMapMode.STRENGTH_MIRROR;
                        teamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_PROROOM:
                    {
                        mapMode = CombatMapMode.SUPER;
                        teamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_ROBOT_MATCH:
                    {
                        mapMode = CombatMapMode.STRENGTH_MIRROR;
                        teamMode = CombatTeamMode.ROBOT_MATCH;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_ROBOT_TEAM:
                    {
                        mapMode = CombatMapMode.STRENGTH_MIRROR;
                        teamMode = CombatTeamMode.ROBOT_FORMATION;
                    }
                    break;

                case RemoteCombatMode.PVP_3V3_CORPS_TEAM:
                    {
                        mapMode = CombatMapMode.PRO;
                        teamMode = CombatTeamMode.CORPS_FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_CORPS_TEAM:
                    {
                        mapMode = CombatMapMode.SUPER;
                        teamMode = CombatTeamMode.CORPS_FORMATION;
                    }
                    break;
                // The CLONE types all map to STRENGTH_ADV_MIRROR, and their robot type maps to
                // ROBOT_RANDOM as in SetRemoteMode.
                case RemoteCombatMode.PVP_5V5_CLONE:
                    {
                        mapMode = CombatMapMode.STRENGTH_ADV_MIRROR;
                        teamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_CLONE_TEAM:
                    {
                        mapMode = CombatMapMode.STRENGTH_ADV_MIRROR;
                        teamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_CLONE_ROOM:
                    {
                        mapMode = CombatMapMode.STRENGTH_ADV_MIRROR;
                        teamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_CLONE_ROBOT_MATCH:
                    {
                        mapMode = CombatMapMode.STRENGTH_ADV_MIRROR;
                        teamMode = CombatTeamMode.ROBOT_RANDOM;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_RELAX:
                    {
                        mapMode = CombatMapMode.RELAX;
                        teamMode = CombatTeamMode.DEFAULT;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_RELAX_TEAM:
                    {
                        mapMode = CombatMapMode.RELAX;
                        teamMode = CombatTeamMode.FORMATION;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_RELAX_ROOM:
                    {
                        mapMode = CombatMapMode.RELAX;
                        teamMode = CombatTeamMode.ROOM;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_RELAX_ROBOT_MATCH:
                    {
                        mapMode = CombatMapMode.RELAX;
                        teamMode = CombatTeamMode.ROBOT_RANDOM;
                    }
                    break;
                case RemoteCombatMode.PVP_5V5_ROBOT:
                    {
                        mapMode = CombatMapMode.STRENGTH_MIRROR;
                        teamMode = CombatTeamMode.ROBOT_RANDOM;
                    }
                    break;
                // PVETUTORIAL also ends here and returns PVE with DEFAULT, not TUTORIAL, so this
                // mapping cannot tell a tutorial from a PVE match.
                default:
                    break;
            }
        }
        /// <summary>
        /// Player count per side, derived from the map mode alone. Unknown map modes give ONE.
        /// </summary>
        public CombatPlayerNumberMode GetCombatPlayerNumberMode(CombatMapMode mapMode)
        {

            // TUTORIAL is not listed and falls to default, so it gives ONE like PVE.
            switch (mapMode)
            {

                case CombatMapMode.PVE:
                case CombatMapMode.PVP:
                    return CombatPlayerNumberMode.ONE;
                case CombatMapMode.LEAGUE:
                    return CombatPlayerNumberMode.TWO;
                // Example: PRO gives THREE, the value SetRemoteMode assigns for every PRO match
                // type. STRENGTH_ADV_MIRROR gives THREE as well.
                case CombatMapMode.MIRROR:
                case CombatMapMode.GOD_MIRROR:
                case CombatMapMode.PRO:
                case CombatMapMode.STRENGTH_ADV_MIRROR:
                    return CombatPlayerNumberMode.THREE;
                // SetRemoteMode assigns FIVE for each match type on these three map modes, so both
                // ways of getting the count agree for these modes.
                case CombatMapMode.STRENGTH_MIRROR:
                case CombatMapMode.SUPER:
                case CombatMapMode.RELAX:
                    return CombatPlayerNumberMode.FIVE;
                default:
                    return CombatPlayerNumberMode.ONE;
            }
        }
        //-------------------------FixUpdate---------------------------
        internal void FixUpdate(float fElpase)
        {
        }

        //-------------------------Message------------------------------------	
        public bool IsMainTeamLeader()
        {
            // This reads MainUserTeamId through the singleton rather than through this. With a
            // single instance both name the same field. The result is true only when that value
            // equals the local charId, so in PVE it depends on what the last PVP init message left
            // there, or on the initial 0.
            return TSingleton<CombatDataRemoteManager>.GetInstance().MainUserTeamId ==
                TSingleton<UserData>.GetInstance().charId;
        }

        public bool GetTeamInfo(int _teamId, out CombatTeamInfo info)
        {
            // This is a plain TryGetValue. A missing team id gives false and leaves info null.
            return _mTeamList.TryGetValue(_teamId, out info);
        }

        /// <summary>
        /// Linear scan across all teams. The first fighter with this charId wins, and the result is
        /// null when none matches. Dictionary order decides between duplicates.
        /// </summary>
        public CombatCharInfo GetCombatChar(int charid)
        {
            foreach (KeyValuePair<int, CombatTeamInfo> _kv in _mTeamList)
            {
                for (int i = 0; i < _kv.Value.teamCharList.Count; i++)
                {
                    if (_kv.Value.teamCharList[i].charId == charid)
                    {
                        return _kv.Value.teamCharList[i];
                    }
                }
            }

            // Null is the only way this method reports "not found". GetActiveHeroID tests for it
            // before reading the hero data.
            return null;
        }

        /// <summary>
        /// Matches on combatHero.hero_instance_id and reads combatHero without a null check, unlike
        /// GetComBatCharByHero.
        /// </summary>
        public CombatCharInfo GetCombatCharByDepot(int depotRoleID)
        {
            // This uses the same scan as GetCombatChar with a different key, and the first match
            // in dictionary order wins.
            foreach (KeyValuePair<int, CombatTeamInfo> _kv in _mTeamList)
            {
                for (int i = 0; i < _kv.Value.teamCharList.Count; i++)
                {
                    if (_kv.Value.teamCharList[i].combatHero.hero_instance_id == depotRoleID)
                    {
                        return _kv.Value.teamCharList[i];
                    }
                }
            }

            return null;
        }

        public CombatCharInfo GetCombatCharByInstanceId(int instanceId)
        {
            // This has the same shape as GetCombatChar but matches InstanceId.
            // GetCombatCharByHeroInstanceID calls it for every non-PVE battle.
            foreach (KeyValuePair<int, CombatTeamInfo> _kv in _mTeamList)
            {
                for (int i = 0; i < _kv.Value.teamCharList.Count; i++)
                {
                    if (_kv.Value.teamCharList[i].InstanceId == instanceId)
                    {
                        return _kv.Value.teamCharList[i];
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Returns a new list, so callers may change it without affecting the stored teams. Null
        /// entries are skipped.
        /// </summary>
        public List<CombatTeamInfo> GetTeamList()
        {
            List<CombatTeamInfo> names = new List<CombatTeamInfo>();
            // The order follows Dictionary enumeration. For entries added after a Clear this is
            // usually the insertion order, but the library does not promise it.
            foreach (var item in _mTeamList.Values)
            {
                if (item == null) continue;
                names.Add(item);
            }
            return names;
        }
        /// <summary>
        /// Returns -1 when the character is in no team.
        /// </summary>
        public int GetTeamIDByCharID(int charId)
        {
            if (_mTeamList != null)
            {
                foreach (var item in _mTeamList.Values)
                {
                    if (item != null)
                    {
                        // The per-team search is done by CombatTeamInfo's own GetCombatChar, not
                        // by the scan in this class's GetCombatChar.
                        CombatCharInfo cci = item.GetCombatChar(charId);
                        if (cci != null)
                        {
                            // The team's teamid field is the same value the team messages used as
                            // its dictionary key.
                            return item.teamid;
                        }
                    }
                }
            }

            return -1;
        }
        /// <summary>
        /// Reads the team from the live character object, not from the stored team list. Returns -1
        /// when no character has this instance id.
        /// </summary>
        public int GetTeamIDByInstanceID(int insId)
        {
            DynamicCharactor FindControlCharacter = DynamicCharactorMgr.GetInstance().FindCharactor(insId);
            // Returning here keeps a missing character from reaching the cast and the staticData
            // read below.
            if (FindControlCharacter == null) return -1;
            var charactor = (CharactorData)FindControlCharacter.staticData;
            int profession = charactor.RoleID;
            return FindControlCharacter.TeamID;
        }
        /// <summary>
        /// The reporter data is looked up by combatId, so combatId must be assigned first. The
        /// start time is Unity's Time.time, in seconds since the game started.
        /// </summary>
        public void UpdatePveInitMsg(int mCombatid, int mapid)
        {
            this.combatId = mCombatid;
            this._mapid = mapid;
            LevelInfoManager.GetInstance().CurrentCombatReporterData = CombatReporterDataManager.GetInstance().GetCombatReporterData(this.combatId);
            // Unlike UpdatePvpInitMsg, this leaves MainUserTeamId alone, so IsMainTeamLeader keeps
            // its answer from the last PVP init message.
            combatStarteTime = Time.time;
        }
        /// <summary>
        /// mList and each team's teamCharList are read without null checks, so either one must be
        /// non-null. Unlike the PVP version, this neither resets PlayerTeamID first nor turns on
        /// spectator mode.
        /// </summary>
        public void UpdatePveTeamMsg(List<CombatTeamInfo> mList)
        {
            // The old teams are cleared first because Dictionary.Add throws on a duplicate team
            // id. The same is true within a single message.
            _mTeamList.Clear();
            for (int i = 0; i < mList.Count; i++)
            {
                _mTeamList.Add(mList[i].teamid, mList[i]);
                // Example: teams 1 and 2 with the local charId only in team 2 set PlayerTeamID to
                // 2. A list without the local player leaves it at whatever the last message set.
                for (int j = 0; j < mList[i].teamCharList.Count; j++)
                {
                    // If the local player appears in several teams, the last one wins.
                    // PlayerTeamID is not reset here, so a message without the local player keeps
                    // the previous value.
                    if (mList[i].teamCharList[j].charId ==
                        TSingleton<UserData>.GetInstance().charId)
                    {
                        LevelInfoManager.GetInstance().PlayerTeamID = mList[i].teamid;
                    }
                }
            }

            // In PVE the local player is never treated as a spectator.
            LevelInfoManager.GetInstance().m_bObserverMode = false;
        }

        #region
        //----------------------------------------------
        internal void UpdatePvpInitMsg(int mCombatid, int mapid, int mainteamid)
        {
            // These are the same steps as UpdatePveInitMsg, in the same order, with combatId
            // assigned before the reporter data is fetched, plus the MainUserTeamId assignment.
            this.combatId = mCombatid;
            this._mapid = mapid;
            // IsMainTeamLeader later compares this value with the local player's charId.
            MainUserTeamId = mainteamid;
            LevelInfoManager.GetInstance().CurrentCombatReporterData = CombatReporterDataManager.GetInstance().GetCombatReporterData(this.combatId);
            combatStarteTime = Time.time;
        }
        internal void UpdatePvpTeamMsg(List<CombatTeamInfo> mList)
        {
            // The old teams go first so that team ids repeated from the previous battle can be
            // added again.
            _mTeamList.Clear();
            // 0 marks "local player not found". A real team id of 0 would therefore be read as
            // spectating.
            LevelInfoManager.GetInstance().PlayerTeamID = 0;
            for (int i = 0; i < mList.Count; i++)
            {
                // A duplicate teamid throws here, as in the PVE version. By then PlayerTeamID has
                // already been set to 0 and the dictionary holds only the teams before the
                // duplicate.
                _mTeamList.Add(mList[i].teamid, mList[i]);
                // During replay playback the local player is never matched to a team, so playback
                // always ends up in spectator mode.
                if (TSingleton<OBRecordSystem>.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play) == false)
                {
                    // Example: if the local charId appears in team 2, PlayerTeamID becomes 2 and
                    // the check below turns spectator mode off. If it appears in no team,
                    // PlayerTeamID stays 0.
                    for (int j = 0; j < mList[i].teamCharList.Count; j++)
                    {
                        if (mList[i].teamCharList[j].charId ==
                            TSingleton<UserData>.GetInstance().charId)
                        {
                            LevelInfoManager.GetInstance().PlayerTeamID = mList[i].teamid;
                        }
                    }
                }
            }

            // A spectator is placed on team 1 so that team-dependent views still have a side to
            // use.
            if (LevelInfoManager.GetInstance().PlayerTeamID == 0)
            {
                LevelInfoManager.GetInstance().PlayerTeamID = 1;
                // Example: during replay playback, or in a battle the local player is not part of,
                // this gives PlayerTeamID 1 and spectator mode on, and GetActiveHeroID then
                // returns -1.
                LevelInfoManager.GetInstance().m_bObserverMode = true;
            }
            else
            {
                // The flag is set on both paths, so a previous battle's spectator state never
                // carries into this one.
                LevelInfoManager.GetInstance().m_bObserverMode = false;
            }
        }
        #endregion

        /// <summary>
        /// Returns -1 when spectating, when the local player is not in a team, when creatList is
        /// unset, or when no created actor has a matching depot role id. Otherwise it returns that
        /// actor's mActorId.
        /// </summary>
        internal int GetActiveHeroID()
        {
            // Checked first, so spectators never reach the team and creatList lookups.
            if (LevelInfoManager.GetInstance().m_bObserverMode) return -1;
            // Looks up the local player by charId through the singleton, so a team message must
            // have filled the team dictionary before this can find anything.
            var activeCci = TSingleton<CombatDataRemoteManager>.GetInstance().
                GetCombatChar(TSingleton<UserData>.GetInstance().charId);
            if (activeCci != null)
            {
                if (creatList == null) return -1;
                for (int i = 0; i < creatList.Count; i++)
                {
                    // A fighter is linked to a spawned actor when its hero_instance_id equals the
                    // entry's mDepotRoleID. The first match in creatList order gives the mActorId.
                    if (activeCci.combatHero.hero_instance_id == creatList[i].mDepotRoleID)
                    {
                        return creatList[i].mActorId;
                    }
                }
                return -1;
            }
            return -1;
        }

        #region
        //---------------ProCode-----------------------------------
        //战斗UI上新增 英雄ID入参接口 兼容召唤物类型怪物
        public CombatCharInfo GetComBatCharByHero(int teamID, int heroId)
        {
            // Two hero ids are remapped onto others before the lookup, so a fighter can also be
            // found by these ids even though the team list stores the remapped ones.
            if (heroId == 224) heroId = 211;
            if (heroId == 223) heroId = 214;

            CombatTeamInfo _info;
            // When the team id is missing, the method returns null without scanning anything.
            if (GetTeamInfo(teamID, out _info))
            {
                // Only the given team is scanned, unlike GetCombatChar. The first fighter with
                // this hero_id wins, so two fighters with the same hero in one team cannot be told
                // apart.
                for (int j = 0; j < _info.teamCharList.Count; j++)
                {
                    // Entries without combatHero are skipped rather than throwing.
                    if (_info.teamCharList[j].combatHero != null &&
                        _info.teamCharList[j].combatHero.hero_id == heroId)
                    {
                        return _info.teamCharList[j];
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Despite the parameter name, this matches hero_instance_id, not hero_id.
        /// </summary>
        public CombatCharInfo GetComBatCharByIns(int teamID, int heroId)
        {
            // This has the same shape as GetComBatCharByHero, but without the hero id remapping,
            // and it skips entries with no combatHero in the same way.
            CombatTeamInfo _info;
            if (GetTeamInfo(teamID, out _info))
            {
                for (int j = 0; j < _info.teamCharList.Count; j++)
                {
                    if (_info.teamCharList[j].combatHero != null &&
                        _info.teamCharList[j].combatHero.hero_instance_id == heroId)
                    {
                        return _info.teamCharList[j];
                    }
                }
            }

            return null;
        }
        //------------------
        //英雄购买拼 英雄因子技能解锁 evo
        //在战斗进入时 获取服务器发来的英雄购买拼 英雄因子技能解锁，设置evo数据，打开UI用
        private Dictionary<int, CombatShopEx> _combatShopExDict = new Dictionary<int, CombatShopEx>();
        /// <summary>
        /// Replaces all previous entries. When ItemId repeats, the first entry is kept and later
        /// ones are dropped.
        /// </summary>
        public void SetBattleShopEx(List<CombatShopEx> cseList)
        {
            // The dictionary is cleared first, so items missing from the new list disappear and
            // callers holding ShopExDict see only the new set.
            this._combatShopExDict.Clear();
            for (int i = 0; i < cseList.Count; i++)
            {
                // Example: ItemIds 5, 7 and 5 leave two entries, 5 from the first element and 7.
                // The second 5 is dropped.
                if (!_combatShopExDict.ContainsKey(cseList[i].ItemId))
                {
                    _combatShopExDict.Add(cseList[i].ItemId, cseList[i]);
                }
            }
        }
        /// <summary>
        /// Returns the live dictionary, not a copy. The next SetBattleShopEx or Dispose clears
        /// whatever callers hold.
        /// </summary>
        public Dictionary<int, CombatShopEx> ShopExDict
        {
            get { return _combatShopExDict; }
        }
        #endregion

        public CombatCharInfo GetCombatCharByHeroInstanceID(int iInstaceHeroID)
        {
            // In PVE the id is a live character instance. It is resolved via that character's
            // RoleID and team to a hero-id match. Other modes match CombatCharInfo.InstanceId
            // directly.
            if (comBatModel == CombatModel.PVE)
            {
                CombatCharInfo cci = null;
                DynamicCharactor FindControlCharacter = DynamicCharactorMgr.GetInstance().FindCharactor(iInstaceHeroID);
                // A missing live character returns null before the cast to CharactorData.
                if (FindControlCharacter == null)
                {
                    return null;
                }

                var charactor = (CharactorData)FindControlCharacter.staticData;
                // The character's RoleID is used as the hero id, and GetComBatCharByHero then
                // applies its own remapping to it before matching within the character's team.
                int profession = charactor.RoleID;
                int tempTeamid = FindControlCharacter.TeamID;
                // This calls through the singleton rather than this. With a single instance the
                // two are the same.
                cci = TSingleton<CombatDataRemoteManager>.GetInstance().
                    GetComBatCharByHero(tempTeamid, profession);
                return cci;
            }

            // Example: in a PVP battle with id 1001, this gives the same result as
            // GetCombatCharByInstanceId(1001).
            return GetCombatCharByInstanceId(iInstaceHeroID);
        }

        /// <summary>
        /// Only clears the collections. Modes, ids and flags keep their values until the next init
        /// message.
        /// </summary>
        public void Dispose()
        {
            // creatList is cleared rather than set to null, so GetActiveHeroID afterwards passes
            // its null check, finds no match and returns -1.
            if (creatList != null) creatList.Clear();
            // After this, team and fighter lookups return null or -1 until the next team message,
            // though GetTeamIDByInstanceID still reads live characters.
            if (_mTeamList != null) _mTeamList.Clear();
            if (_combatShopExDict != null) _combatShopExDict.Clear();
        }
    }
}
