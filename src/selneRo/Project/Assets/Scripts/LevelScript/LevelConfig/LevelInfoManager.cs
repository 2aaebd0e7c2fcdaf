/*
 * Holds the per-match state of a battle level: tuning numbers read from two Lua parameter
 * packages, the current map with its spawn points and fog-of-war flag, the battle shop, team and
 * player statistics, partner rosters, and many notifier fields that other systems watch. Init or
 * ReInit loads the Lua states and fills the tuning fields. ChangeCurrentLevel loads map-specific
 * extra data and shop prices and indexes the spawn objects, while kill, assist and gold updates
 * accumulate into TeamStatics and PlayerStatics entries created on first use. Save and Load write
 * and read those statistics as a binary snapshot in a fixed field order. Dispose clears the match
 * state and resets the notifiers for the next battle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameEngine.TriggerEvent;
using xGameEngine.TriggerTag;
using xGameEngine.Audio;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.LevelBehaviour;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.OB;
using xGameEngine.FX;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameStrategy.Combat;
using selneRo.GameLogic.ConcreteController.CameraController;
using xGameData.Charactor;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

namespace selneRo.Project.Assets.Scripts.LevelScript.LevelConfig
{
    /// <summary>
    /// A single shared instance is obtained through TSingleton. Most members are public fields and
    /// notifiers that other systems read and write directly. Dispose clears collections and puts
    /// fields back to their starting values; it does not release the object itself.
    /// </summary>
    public class LevelInfoManager : TSingleton<LevelInfoManager>, IDisposable
    {
        /// <summary>
        /// The two team ids: team 1 walks on layer Walk_1, team 2 on Walk_2.
        /// </summary>
        public enum TEAM_ID
        {
            BLUE = 1,
            RED = 2,
        }

        /// <summary>
        /// The values set here match what Dispose restores: battle time 300, countdown 5, init rate
        /// and winner fields 0. A fresh instance and a disposed one therefore start a match alike.
        /// WinKillNum and m_EnemyBattleInitRate are given their starting value only here.
        /// </summary>
        public LevelInfoManager()
        {
            // This goes through the property setter, so the main hero cache is reset and
            // FXController is also given team 0.
            PlayerTeamID = 0;

            m_dicSpawnPoint = new Dictionary<int, GameObject>();
            m_dicTeamStatics = new Dictionary<int, TeamStatics>();
            m_dicPlayerStatics = new Dictionary<int, PlayerStatics>();
            m_BattleTime = new SimpleNotifier(300);
            WinTeam = new TSimpleNotifier<int>(0);
            WinReason = new TSimpleNotifier<int>(0);
            WinKillNum = new TSimpleNotifier<int>(0);
            m_BattleStartCountDownTime = new TSimpleNotifier<int>(5);
            m_BattleInitRate = new TSimpleNotifier<int>(0);
            m_EnemyBattleInitRate = new TSimpleNotifier<int>(0);
            m_mapShopPointList = new List<Vector3>();
            m_AllLoaded = new TSimpleNotifier<bool>(false);
            isInitFinished = new TSimpleNotifier<bool>(false);
            DeadAddTime = 2;
            // Random.Range with int arguments excludes the upper bound, so the key is the decimal
            // text of a number from 1 to 9999. Dispose draws a new one.
            m_SpeedPwd = UnityEngine.Random.Range(1, 10000).ToString();
            IsReconnect = false;
            // The field initializer creates m_CheckDataDir before this body runs, so this Clear
            // works on an empty table.
            m_CheckDataDir.Clear();
        }

        #region 地图信息
        public int TargetMapID { get; set; }
        public int CurrentMapID { get; private set; }
        public bool FogOfWar { get; private set; }
        #endregion

        /// <summary>
        /// Each Lua state is loaded only if it is not already held, so repeated calls reuse them;
        /// ReInit forces a reload. When either package is missing, CHECKLUASTATE is saved as 1 and
        /// an error is logged, but initdata still runs. It uses its built-in defaults only when the
        /// combat state is the one missing.
        /// </summary>
        public void Init()
        {
            if (m_stateParam == null)
            {
                m_stateParam = TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage("Param");
            }
            if (m_stateCombatParam == null)
            {
                m_stateCombatParam = TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage("CombatParam");
            }

            if ((m_stateParam == null) || (m_stateCombatParam == null))
            {
                TSingleton<SystemSettingManager>.GetInstance().SaveSetting(SettingDefine.CHECKLUASTATE, 1f);
                DevDebug.LogError("find Param.lua failed");
            }
            initdata();
            GodBossHasDead = false;
            // This is set after initdata, so anything reading it as true finds the tuning fields
            // already filled.
            isInitFinished.Value = true;
            UsedSkillFlash = false;
        }

        /// <summary>
        /// GetCombatGloableParam returns false only when the name is not cached and no combat state
        /// is loaded. The fallback values therefore apply together when CombatParam failed to load,
        /// for example FlashCD 300, Flash5V5CD 120 and ExposeTime 3000. A loaded state supplies
        /// whatever integer each Lua global yields.
        /// </summary>
        public void initdata()
        {
            DevDebug.Log(".............................................");
            GetCombatGloableParam(GlobalDefine.LUA_PARAM_INDIRECT_KILL_INTERVAL_TIME, out iIndirectKillIntervalTime);
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_DEADADDTIEN_PERMIN_TIME, out DeadAddTime))
            {
                DeadAddTime = 2;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_DEADADDTIEN_LOOPTIME_TIME, out DeadAddLoopTime))
            {
                DeadAddLoopTime = 60;
            }
            if(!GetCombatGloableParam(GlobalDefine.LUA_PARAM_DEADADDTIEN_STARTTIME_TIME, out DeadAddStartTime))
            {
                DeadAddStartTime = 300;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_FLASH_CD, out FlashCD))
            {
                FlashCD = 300;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_FLASH5V5_CD, out Flash5V5CD))
            {
                Flash5V5CD = 120;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_FLASH5V5DLD_CD, out FlashDLD5V5CD))
            {
                FlashDLD5V5CD = 120;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_FLASH5V5RELAX_CD, out FlashRELAX5V5CD))
            {
                FlashRELAX5V5CD = 120;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_TRANSMISSION_CD, out Transmission5V5_CD))
            {
                Transmission5V5_CD = 180;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_TRANSMISSIONDLD_CD, out Transmission5V5DLD_CD))
            {
                Transmission5V5DLD_CD = 180;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_TRANSMISSIONRELAX_CD, out Transmission5V5RELAX_CD))
            {
                Transmission5V5RELAX_CD = 180;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_EXPOSETIME, out ExposeTime))
            {
                ExposeTime = 3000;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_EXPOSERATE, out ExposeRate))
            {
                ExposeRate = 50;
            }
            int iAddAttackSpeed = 0;
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_MVOESPEEDLIMIT, out MoveSpeedR))
            {
                MoveSpeedR = 1000;
            }

            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_REPAWNTIMEPER, out RepawnTimePer))
            {
                RepawnTimePer = 100;
            }

            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_ADDATTACKSPEED, out AddAttackSpeedR))
            {
                AddAttackSpeedR = 0;
            }
            if (!GetCombatGloableParam(GlobalDefine.LUA_PARAM_ADDBASEATTACKSPEED, out AddBaseAttackSpeedR))
            {
                AddBaseAttackSpeedR = 0;
            }

            // These are placeholders for the out calls. Each default is restored in the failure
            // branch because a failed lookup writes 0 into the out parameter.
            int temp020 = 20;
            int temp3040 = 30;
            int temp5060 = 30;
            int temp8090 = 30;

            // The four particle thresholds are read by literal name and pushed straight into
            // QualityManager, so QualityManager only gets new values when initdata runs.
            if (!GetCombatGloableParam("FIRSTLEVELPARTICLE", out temp020))
            {
                temp020 = 20;
            }
            TSingleton<QualityManager>.GetInstance().FirstLevelParticle = temp020;
            if (!GetCombatGloableParam("SECONDLEVELPARTICLE", out temp3040))
            {
                temp3040 = 30;
            }
            TSingleton<QualityManager>.GetInstance().SecondLevelParticle = temp3040;
            if (!GetCombatGloableParam("THIRDLEVELPARTICLE", out temp5060))
            {
                temp5060 = 30;
            }
            TSingleton<QualityManager>.GetInstance().ThirdLevelParticle = temp5060;
            if (!GetCombatGloableParam("FOURTHLEVELPARTICLE", out temp8090))
            {
                temp8090 = 30;
            }
            TSingleton<QualityManager>.GetInstance().FourthLevelParticle = temp8090;
        }
        /// <summary>
        /// Reads six per-mode switches for the current CombatDataRemoteManager.MapMode, using
        /// selectors 1 to 6 in the order the fields are assigned. It must run after MapMode is set
        /// and after a combat state is loaded; with no state, every switch ends up false.
        /// </summary>
        public void InitFunParam()
        {

            DirSkillAuto = GetCombatGloableParamFun((int)TSingleton<CombatDataRemoteManager>.GetInstance().MapMode, 1);
            NormalAttackTriggerChange = GetCombatGloableParamFun((int)TSingleton<CombatDataRemoteManager>.GetInstance().MapMode, 2);
            DoubleFlash = GetCombatGloableParamFun((int)TSingleton<CombatDataRemoteManager>.GetInstance().MapMode, 3);
            SpeedChange = GetCombatGloableParamFun((int)TSingleton<CombatDataRemoteManager>.GetInstance().MapMode, 4);
            ISOpenNewSkillOP = GetCombatGloableParamFun((int)TSingleton<CombatDataRemoteManager>.GetInstance().MapMode, 5);
            ISTransForm = GetCombatGloableParamFun((int)TSingleton<CombatDataRemoteManager>.GetInstance().MapMode, 6);
        }

        /// <summary>
        /// Drops both states and the shared parameter cache, so later lookups go to the freshly
        /// loaded packages. initdata reruns only when CombatParam loaded; otherwise the tuning
        /// fields keep their previous values. isInitFinished is not changed here.
        /// </summary>
        public void ReInit()
        {
            m_stateParam = null;
            m_stateCombatParam = null;
            m_dicLuaParam.Clear();
            m_stateParam = TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage("Param");
            m_stateCombatParam = TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage("CombatParam");
            if (m_stateCombatParam != null)
                initdata();
        }

        /// <summary>
        /// Sends the bag update combat protocol with no payload.
        /// </summary>
        public void SendAttribute()
        {
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((int)CombatProtocol.CPI_BAG_UPDATE_EX, null);
        }

        /// <summary>
        /// This is null after Dispose until ChangeCurrentLevel loads a map again, so findShopItem
        /// needs a map loaded first.
        /// </summary>
        public List<ShopItemData> CurrentShopList
        {
            get
            {
                return m_mapShopList;
            }
        }

        /// <summary>
        /// A linear scan that returns the first item with the ID. _ConstructDictionary keeps the
        /// first item for a repeated ID, so this agrees with GetShopItem.
        /// </summary>
        public ShopItemData findShopItem(int ItemID)
        {
            for (int i = 0; i < m_mapShopList.Count; i++)
            {
                if (m_mapShopList[i].ID == ItemID)
                {
                    return m_mapShopList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// A dictionary lookup that returns null for unknown IDs or when the index is missing.
        /// </summary>
        public ShopItemData GetShopItem(int ItemID)
        {
            ShopItemData data = null;
            if (m_dicShopItems != null)
            {
                m_dicShopItems.TryGetValue(ItemID, out data);
            }
            return data;
        }

        public bool CurrentIsRecommendingDiamondItem { get; set; }

        public CombatReporterData CurrentCombatReporterData { get; set; }

        /// <summary>
        /// GetTeamStatics creates missing entries, so reading this property can add a TeamStatics
        /// for the player team.
        /// </summary>
        public CampType PlayerTeamCamp
        {
            get
            {
                TeamStatics statics = null;
                if (GetTeamStatics(PlayerTeamID, out statics))
                    return statics.TeamCamp;

                return CampType.CAMP_MY;
            }
        }
        /// <summary>
        /// The same lookup for EnmyTeamID, which is 1 for any player team other than 1.
        /// </summary>
        public CampType EnemyTeamCamp
        {
            get
            {
                TeamStatics statics = null;
                if (GetTeamStatics(EnmyTeamID, out statics))
                    return statics.TeamCamp;

                return CampType.CAMP_ENEMY;
            }
        }
        public CampType GetTeamCamp(int teamId)
        {
            TeamStatics statics = null;
            if (GetTeamStatics(teamId, out statics))
                return statics.TeamCamp;

            return CampType.CAMP_MY;
        }
        /// <summary>
        /// A second team ID of 0 accepts either playable team. IsFriend(2, 0) is true and
        /// IsFriend(3, 0) is false; otherwise the IDs must match, so IsFriend(1, 2) is false and
        /// IsFriend(2, 2) is true.
        /// </summary>
        public static bool IsFriend(int iTeamID, int iCTeamID)
        {
            if (iCTeamID == 0)
            {
                return iTeamID == 1 || iTeamID == 2;
            }

            return (iCTeamID == iTeamID);
        }

        /// <summary>
        /// In observer mode this prefers the team reported by ObserverController. A negative answer
        /// falls back to the stored player team and then to team 1. Outside observer mode it is
        /// simply PlayerTeamID.
        /// </summary>
        public int CurrentTeamID
        {
            get
            {
                if (m_bObserverMode && ObserverController.instance != null)
                {
                    int iReturn = ObserverController.instance.CurrentTeamID();
                    if (iReturn >= 0)
                        return iReturn;

                    if (m_PlayerTeamID != 0)
                        return m_PlayerTeamID;

                    return 1;
                }

                return PlayerTeamID;
            }
        }

        /// <summary>
        /// Setting the team clears the cached main hero ID and copies the team into FXController.
        /// </summary>
        public int PlayerTeamID
        {
            get
            {
                return m_PlayerTeamID;
            }
            set
            {
                m_iMainHeroID = -1;
                m_PlayerTeamID = value;

                TSingleton<FXController>.GetInstance().PlayerTeamID = m_PlayerTeamID;
            }
        }

        public List<int> ListMyPartnerInstance
        {
            get
            {
                return listMyPartnerInstanceId;
            }
        }
        /// <summary>
        /// Duplicates are ignored. The local user's own character is inserted at the front, so
        /// index 0 is the player's hero, which GetPlayerInstanceIDByTag uses in observer mode.
        /// Other partners are appended in call order.
        /// </summary>
        public void AddMyPartnerInstance(int value)
        {
            for (int i = 0; i < listMyPartnerInstanceId.Count; ++i)
            {
                if (listMyPartnerInstanceId[i] == value)
                    return;
            }

            CombatCharInfo chart = TSingleton<CombatDataRemoteManager>.GetInstance().GetCombatCharByHeroInstanceID(value);
            if (chart != null && chart.charId == TSingleton<UserData>.GetInstance().charId)
            {
                listMyPartnerInstanceId.Insert(0, value);
            }
            else
            {
                listMyPartnerInstanceId.Add(value);
            }
        }


        public List<int> ListEnemyPartnerInstance
        {
            get
            {
                return listEnemyPartnerInstanceId;
            }
        }

        /// <summary>
        /// Duplicates are ignored and new IDs are appended in call order. That order fixes which
        /// odd PlayerTag maps to which entry.
        /// </summary>
        public void AddEnemyPartnerInstance(int value)
        {
            for (int i = 0; i < listEnemyPartnerInstanceId.Count; ++i)
            {
                if (listEnemyPartnerInstanceId[i] == value)
                    return;
            }

            listEnemyPartnerInstanceId.Add(value);
        }

        /// <summary>
        /// Team 1 gives 2; every other value, including 0 before a team is set, gives 1.
        /// </summary>
        public int EnmyTeamID
        {
            get
            {
                if (PlayerTeamID == 1)
                    return 2;

                return 1;
            }
        }

        public bool GamePause { get; set; }

        public GameLevelBehaviour LevelBehaviourController { get; set; }

        public CombatEndArgs PVECombatReport
        {
            get
            {
                return m_pveCombatReport;
            }
            set
            {
                m_pveCombatReport = value;
            }
        }

        public int NextGameTime { get; set; }
        public float NextGameBeginTime { get; set; }

        /// <summary>
        /// Clears per-match collections, disposes each TeamStatics and PlayerStatics before
        /// dropping them, restores notifier values and removes their listeners. It also draws a new
        /// check key and removes map-specific extra data from the data managers.
        /// </summary>
        public void Dispose()
        {
            listMyPartnerInstanceId.Clear();
            listEnemyPartnerInstanceId.Clear();
            m_CheckDataDir.Clear();
            m_dicSpawnPoint.Clear();
            m_dicLuaParam.Clear();

            foreach (var kvp in m_dicTeamStatics)
            {
                kvp.Value.Dispose();
            }
            m_dicTeamStatics.Clear();

            foreach (var kvp in m_dicPlayerStatics)
            {
                kvp.Value.Dispose();
            }
            m_dicPlayerStatics.Clear();
            m_BattleTime.RemoveAllListener();
            m_BattleTime.ValueInt = 300;
            m_BattleInitRate.RemoveAllListener();
            m_BattleInitRate.Value = 0;

            foreach (TSimpleNotifier<int> simpleNotifier in m_AllPlayersLoadingProgress.Values)
            {
                if (simpleNotifier != null)
                    simpleNotifier.RemoveAllListener();
            }

            m_AllPlayersLoadingProgress.Clear();

            m_mapShopList = null;
            m_dicShopItems.Clear();
            m_mapShopPointList.Clear();
            m_BattleStarted.Value = false;
            m_BattleStarted.RemoveAllListener();
            WinReason.Value = 0;
            WinReason.RemoveAllListener();
            m_BattleStartCountDownTime.Value = 5;
            m_BattleStartCountDownTime.RemoveAllListener();
            WinTeam.Value = 0;
            WinTeam.RemoveAllListener();
            m_AllLoaded.Value = false;
            m_AllLoaded.RemoveAllListener();
            BServerStart = false;
            GodBossHasDead = false;
            m_SpeedPwd = UnityEngine.Random.Range(1, 10000).ToString();

            // Resets the global attack-state setting to 0 as part of the match reset.
            DefaultSettingDefine.AttackStateType = 0;
            UnLoadExData();
        }
        /// <summary>
        /// Goes through GetTeamStatics, which creates an entry for an unknown team, and returns
        /// that team's ActiveActorID. GetMainHeroID treats a negative value as unset.
        /// </summary>
        public int GetTeamActiveHeroID(int iTeamID)
        {
            TeamStatics statics = null;
            if (!GetTeamStatics(iTeamID, out statics))
            {
                DevDebug.LogError(string.Format("Find team {0} active actor failed", iTeamID));
                return -1;
            }
            return statics.ActiveActorID;
        }
        /// <summary>
        /// Returns -1 in observer mode. Otherwise it takes the player team's active actor and, when
        /// that is negative, the active hero from CombatDataRemoteManager. The result is stored in
        /// m_iMainHeroID but recomputed on every call.
        /// </summary>
        public int GetMainHeroID()
        {
            if (m_bObserverMode)
                return -1;

            m_iMainHeroID = GetTeamActiveHeroID(PlayerTeamID);
            if (m_iMainHeroID < 0)
                m_iMainHeroID = TSingleton<CombatDataRemoteManager>.GetInstance().GetActiveHeroID();

            return m_iMainHeroID;
        }
        /// <summary>
        /// Refused in observer mode. Otherwise the team entry is created if needed, so the call
        /// returns true for any team ID.
        /// </summary>
        public bool SetTeamActiveHeroID(int iTeamID, int iTargetInstID)
        {
            if (m_bObserverMode)
                return false;

            TeamStatics statics = null;
            if (!GetTeamStatics(iTeamID, out statics))
                return false;
            statics.ActiveActorID = iTargetInstID;
            m_iMainHeroID = -1;
            return true;
        }
        /// <summary>
        /// Returns false without touching CurrentMapID or the spawn table when MapInfoManager has
        /// no entry for the ID. On success, map data is loaded before the scene is scanned, so
        /// spawn points come from the objects tagged Respawn at that moment. FogOfWar is on for the
        /// two 5v5 arenas, CAMP_DLD and FLYING_HORSES_PAO_HUAN and off for every other mode, and
        /// BattleOpened is reset.
        /// </summary>
        public bool ChangeCurrentLevel(int targetLevelID, GameObject sceneRoot)
        {
            if (m_curLevel != null)
            {
                UnityEngine.GameObject.Destroy(m_curLevel);
                m_curLevel = null;
            }

            MapInfo mapInfo = null;
            if (!TSingleton<MapInfoManager>.GetInstance().GetMapInfo(targetLevelID, out mapInfo))
            {
                DevDebug.Log("Creante Level failed " + targetLevelID.ToString());
                return false;
            }
            

            LoadData(mapInfo);
            m_dicSpawnPoint.Clear();
            // Each Respawn object's name must be a unique integer: Convert.ToInt32 throws on other
            // names and Dictionary.Add throws on a repeated one. For example, an object named "4"
            // becomes spawn point 4.
            GameObject[] spawnObjs = GameObject.FindGameObjectsWithTag("Respawn");
            for (int i = 0; i < spawnObjs.Length; ++i)
            {
                m_dicSpawnPoint.Add(Convert.ToInt32(spawnObjs[i].name), spawnObjs[i]);
            }

            CurrentMapID = targetLevelID;
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CAMP_ARENA_5v5 ||
                TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.PERSONAL_ARENA_5v5 ||
                TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.CAMP_DLD ||
                TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.FLYING_HORSES_PAO_HUAN)
            {
                FogOfWar = true;
            }
            else
            {
                FogOfWar = false;
            }

            BattleOpened = false;
            return true;
        }

        /// <summary>
        /// Removes map-specific extra data from the same managers that LoadData fills. Dispose uses
        /// it, and so does LoadData when a map has no extra header.
        /// </summary>
        private void UnLoadExData()
        {
            TSingleton<SkillDataManager>.GetInstance().RemoveExData();
            TSingleton<selneRo.Project.Assets.Scripts.DataManager.SkillEffect.SkillEffectDataManager>.GetInstance().RemoveExData();
            TSingleton<DynamicCharactorDataMgr>.GetInstance().RemoveExData();
            TSingleton<ActorLevelDataManager>.GetInstance().RemoveExData();
            TSingleton<BattleShopItemDataMgr>.GetInstance().RemoveExData();
            TSingleton<BattlePropManager>.GetInstance().RemoveExData();
            TSingleton<CharactorDataStrictMgr>.GetInstance().RemoveExData();
            TSingleton<AICharactorDataMgr>.GetInstance().RemoveExData();
            TSingleton<EventTriggerDataManager>.GetInstance().RemoveExData();
            TSingleton<TriggerTagManager>.GetInstance().RemoveExData();

        }
        /// <summary>
        /// A non-empty strHeadercfgEx makes each data manager load the extras it names. The shop
        /// list is then taken with GetList(true) after the shop manager's load, so it includes
        /// those extras. An empty or null header removes extras and uses GetList(false). Both paths
        /// apply server prices and rebuild the ID index.
        /// </summary>
        private void LoadData(MapInfo info)
        {
            if (info.strHeadercfgEx != null && info.strHeadercfgEx.Length > 0)
            {
                TSingleton<SkillDataManager>.GetInstance().LoadExData(info.strHeadercfgEx);
                TSingleton<selneRo.Project.Assets.Scripts.DataManager.SkillEffect.SkillEffectDataManager>.GetInstance().LoadExData(info.strHeadercfgEx);
                TSingleton<DynamicCharactorDataMgr>.GetInstance().LoadExData(info.strHeadercfgEx);
                TSingleton<ActorLevelDataManager>.GetInstance().LoadExData(info.strHeadercfgEx);
                TSingleton<BattleShopItemDataMgr>.GetInstance().LoadExData(info.strHeadercfgEx);
                m_mapShopList = TSingleton<BattleShopItemDataMgr>.GetInstance().GetList(true);
                _ResetRemoteBattleShop();
                _ConstructDictionary(m_mapShopList);
                TSingleton<BattlePropManager>.GetInstance().LoadExData(info.strHeadercfgEx);
                TSingleton<CharactorDataStrictMgr>.GetInstance().LoadExData(info.strHeadercfgEx);
                TSingleton<AICharactorDataMgr>.GetInstance().LoadExData(info.strHeadercfgEx);
                TSingleton<EventTriggerDataManager>.GetInstance().LoadExData(info.strHeadercfgEx);
                TSingleton<TriggerTagManager>.GetInstance().LoadExData(info.strHeadercfgEx);
            }
            else
            {
                UnLoadExData();

                m_mapShopList = TSingleton<BattleShopItemDataMgr>.GetInstance().GetList(false);
                _ResetRemoteBattleShop();
                _ConstructDictionary(m_mapShopList);
            }
        }

        /// <summary>
        /// Gives Vector3.zero and false for an unregistered ID.
        /// </summary>
        public bool GetSpawnPos(int ID, out Vector3 pos)
        {
            if (!m_dicSpawnPoint.ContainsKey(ID))
            {
                pos = Vector3.zero;
                return false;
            }

            pos = m_dicSpawnPoint[ID].transform.position;

            return true;
        }
        /// <summary>
        /// Compares the position against spawn points 3, 5 and 7 for team 1 and 4, 6 and 8 for team
        /// 2, returning the matching ID or -1; Unity's Vector3 equality allows a tiny tolerance.
        /// The dictionary indexer throws when a checked ID is not registered, so those three spawn
        /// points must exist for the given team.
        /// </summary>
        public int IsPawnPos(Vector3 pos, int TeamID)
        {
            if (TeamID == 1)
            {
                if (pos == m_dicSpawnPoint[3].transform.position)
                {
                    return 3;
                }
                if (pos == m_dicSpawnPoint[5].transform.position)
                {
                    return 5;
                }
                if (pos == m_dicSpawnPoint[7].transform.position)
                {
                    return 7;
                }
            }

            if (TeamID == 2)
            {
                if (pos == m_dicSpawnPoint[4].transform.position)
                {
                    return 4;
                }
                if (pos == m_dicSpawnPoint[6].transform.position)
                {
                    return 6;
                }
                if (pos == m_dicSpawnPoint[8].transform.position)
                {
                    return 8;
                }
            }

            return -1;

        }
        public bool GetSpawnObject(int ID, out GameObject obj)
        {
            return m_dicSpawnPoint.TryGetValue(ID, out obj);
        }

        public bool HasTeamStatics(int iTeamID)
        {
            return m_dicTeamStatics.ContainsKey(iTeamID);
        }
        /// <summary>
        /// Missing teams are created on demand, so both branches return true with a non-null entry.
        /// </summary>
        public bool GetTeamStatics(int iTeamID, out TeamStatics statics)
        {
            if (!m_dicTeamStatics.ContainsKey(iTeamID))
            {
                statics = _AddTeamStatics(iTeamID);
                return true;
            }

            return m_dicTeamStatics.TryGetValue(iTeamID, out statics);
        }

        /// <summary>
        /// The snapshot layout, mirrored by Load, is: team count; then, per team, its ID, m_Srore,
        /// m_Money, m_RemainTowers, m_TotalGold and m_TeamHeroKillSoidler, followed by three role
        /// maps, each written as a count and then byte role type and int value pairs. Next come the
        /// player count and, per player, its key and eleven ints, and finally BattleOpened. Role
        /// types are cast to byte, so values above 255 would be truncated.
        /// </summary>
        public void Save(BinaryWriter bw)
        {
            bw.Write(m_dicTeamStatics.Count);
            foreach (int iID in m_dicTeamStatics.Keys)
            {
                bw.Write(iID);
                TeamStatics statics = m_dicTeamStatics[iID];
                bw.Write(statics.m_Srore.Value);
                bw.Write(statics.m_Money.Value);
                bw.Write(statics.m_RemainTowers.Value);
                bw.Write(statics.m_TotalGold.Value);
                bw.Write(statics.m_TeamHeroKillSoidler.Value);
                bw.Write(statics.m_KillRoles.Count);
                foreach (EACTORROLETYPE roleType in statics.m_KillRoles.Keys)
                {
                    bw.Write((byte)roleType);
                    bw.Write(statics.m_KillRoles[roleType].Value);
                }

                bw.Write(statics.m_DeadRoles.Count);
                foreach (EACTORROLETYPE roleType in statics.m_DeadRoles.Keys)
                {
                    bw.Write((byte)roleType);
                    bw.Write(statics.m_DeadRoles[roleType].Value);
                }

                bw.Write(statics.m_TeamHeroKillRoles.Count);
                foreach (EACTORROLETYPE roleType in statics.m_TeamHeroKillRoles.Keys)
                {
                    bw.Write((byte)roleType);
                    bw.Write(statics.m_TeamHeroKillRoles[roleType].Value);
                }
            }

            // The keys here are the owner IDs that GetPlayerStatics stores entries under.
            bw.Write(m_dicPlayerStatics.Count);
            foreach (int instItd in m_dicPlayerStatics.Keys)
            {
                bw.Write(instItd);
                PlayerStatics statics = m_dicPlayerStatics[instItd];
                bw.Write(statics.KillHeroNum.Value);
                bw.Write(statics.KillSoldierNum.Value);
                bw.Write(statics.DeadTimes.Value);
                bw.Write(statics.BattleMoney.Value);
                bw.Write(statics.AssistNum.Value);
                bw.Write(statics.TotalGold.Value);
                bw.Write(statics.TransportCD.Value);
                bw.Write(statics.TeleportCD.Value);
                bw.Write(statics.SkillCD1.Value);
                bw.Write(statics.SkillCD2.Value);
                bw.Write(statics.SkillCD3.Value);
            }

            bw.Write(BattleOpened);

        }
        /// <summary>
        /// Reads the Save layout in the same order. The three role maps are read only when
        /// OBRecordSystem reports snapshot version 3 or higher, so older snapshots go straight from
        /// m_TeamHeroKillSoidler to the next team. Role types missing from a team's maps are read
        /// and dropped. Any read exception is logged and returns false, but values assigned before
        /// it stay applied.
        /// </summary>
        public bool Load(BinaryReader br)
        {
            try
            {
                int iNumOfTeams = br.ReadInt32();
                for (; iNumOfTeams > 0; --iNumOfTeams)
                {
                    int iTeamID = br.ReadInt32();
                    TeamStatics statics = null;
                    GetTeamStatics(iTeamID, out statics);
                    if (statics == null)
                        return false;

                    statics.m_Srore.Value = br.ReadInt32();
                    statics.m_Money.Value = br.ReadInt32();
                    statics.m_RemainTowers.Value = br.ReadInt32();
                    statics.m_TotalGold.Value = br.ReadInt32();
                    statics.m_TeamHeroKillSoidler.Value = br.ReadInt32();
                    if (TSingleton<OBRecordSystem>.GetInstance().SnapReadVersion() >= 3)
                    {
                        int iDelta = br.ReadInt32();
                        for (; iDelta > 0; --iDelta)
                        {
                            EACTORROLETYPE eType = (EACTORROLETYPE)br.ReadByte();
                            int iTarValue = br.ReadInt32();
                            if (statics.m_KillRoles.ContainsKey(eType))
                                statics.m_KillRoles[eType].Value = iTarValue;
                        }

                        iDelta = br.ReadInt32();
                        for (; iDelta > 0; --iDelta)
                        {
                            EACTORROLETYPE eType = (EACTORROLETYPE)br.ReadByte();
                            int iTarValue = br.ReadInt32();
                            if (statics.m_DeadRoles.ContainsKey(eType))
                                statics.m_DeadRoles[eType].Value = iTarValue;
                        }

                        iDelta = br.ReadInt32();
                        for (; iDelta > 0; --iDelta)
                        {
                            EACTORROLETYPE eType = (EACTORROLETYPE)br.ReadByte();
                            int iTarValue = br.ReadInt32();
                            if (statics.m_TeamHeroKillRoles.ContainsKey(eType))
                                statics.m_TeamHeroKillRoles[eType].Value = iTarValue;
                        }
                    }
                }

                iNumOfTeams = br.ReadInt32();
                for (; iNumOfTeams > 0; --iNumOfTeams)
                {
                    int iInstanceID = br.ReadInt32();
                    // Goes through GetPlayerStatics, so a saved key that matches a live character
                    // is redirected to that character's OwnerID.
                    PlayerStatics statics = GetPlayerStatics(iInstanceID);
                    if (statics == null)
                        return false;

                    statics.KillHeroNum.Value = br.ReadInt32();
                    statics.KillSoldierNum.Value = br.ReadInt32();
                    statics.DeadTimes.Value = br.ReadInt32();
                    statics.BattleMoney.Value = br.ReadInt32();
                    statics.AssistNum.Value = br.ReadInt32();
                    statics.TotalGold.Value = br.ReadInt32();
                    statics.TransportCD.Value = br.ReadInt32();
                    statics.TeleportCD.Value = br.ReadInt32();
                    statics.SkillCD1.Value = br.ReadInt32();
                    statics.SkillCD2.Value = br.ReadInt32();
                    statics.SkillCD3.Value = br.ReadInt32();
                }

                BattleOpened = br.ReadBoolean();
                return true;
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("LevelInfoManager Load error {0}", e.ToString()));
                return false;
            }
        }

        /// <summary>
        /// Stores only a new maximum: with a recorded combo of 7, a call with 5 keeps 7 and a call
        /// with 9 stores 9. Does nothing when there is no current report.
        /// </summary>
        public void RecordCombo(int iCombo)
        {
            if (CurrentCombatReporterData != null)
            {
                CurrentCombatReporterData.ModifyValue(CombatReporterData.DataKey.k_Combo, new TCalulatorI1((iCurrentCombo) =>
                {
                    return iCurrentCombo < iCombo ? iCombo : iCurrentCombo;
                }));
            }
        }

        /// <summary>
        /// A live character is resolved to its OwnerID, so a hero and the units it owns accumulate
        /// on one entry. An ID with no live character is used as given. The entry is created on
        /// first use, so the result is not null.
        /// </summary>
        public PlayerStatics GetPlayerStatics(int heroInstanceId)
        {
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(heroInstanceId);
            if (charactor != null)
            {

                heroInstanceId = charactor.OwnerID;
            }
            if (!m_dicPlayerStatics.ContainsKey(heroInstanceId))
            {
                m_dicPlayerStatics.Add(heroInstanceId, new PlayerStatics());
            }

            return m_dicPlayerStatics[heroInstanceId];
        }
        /// <summary>
        /// Adds one assist per list element, so a repeated ID counts twice. Each ID is resolved to
        /// its owner.
        /// </summary>
        public void AddPlayerAssist(List<int> assistList)
        {
            for (int i = 0; i < assistList.Count; ++i)
            {
                PlayerStatics statics = GetPlayerStatics(assistList[i]);
                if (statics != null) statics.AssistNum.Value += 1;
            }
        }

        /// <summary>
        /// Does nothing when either side is null. Whenever the victim is a hero, its owner gets a
        /// death, whichever branch credited the kill.
        /// </summary>
        internal void UpdatePlayerStatistics(DynamicCharactor killer, DynamicCharactor beKilled)
        {
            if (killer == null || beKilled == null)
            {
                return;
            }

            //如果表现的攻击者是英雄 则认为是直接杀死该单位
            if (killer.staticData.RoleType == EACTORROLETYPE.Eactor_Type_Hero)
            {
                PlayerStatics killerStatis = GetPlayerStatics(killer.InstanceID);
                if (beKilled.staticData.RoleType == EACTORROLETYPE.Eactor_Type_Hero)
                {
                    killerStatis.KillHeroNum.Value += 1;
                }
                else if (beKilled.staticData.RoleType == EACTORROLETYPE.Eactor_Type_Soldier || beKilled.staticData.RoleType == EACTORROLETYPE.Eactor_Type_Npc)
                {
                    killerStatis.KillSoldierNum.Value += 1;

                    // Plays audio 1114 only when the killer is the main hero or is owned by it.
                    if (killer.InstanceID == GetMainHeroID() || killer.OwnerID == GetMainHeroID())
                    {
                        TSingleton<AudioController>.GetInstance().PlayAudio(1114);
                    }

                }
            }
            //如果表现的是非英雄 需要获取伤害累计是那个英雄最后一段伤害,在限定时间内则认为是该英雄击杀该单位
            else
            {
                // When a non-hero lands the kill, credit goes to the victim's last recorded damage
                // source if that hit is recent. Elapsed combat time is Time.time minus
                // combatStarteTime. With an interval of 5, combat started at 100 and now at 160,
                // elapsed time is 60: a last hit at 57 is 3 ago and counts, one at 50 is 10 ago
                // and does not. Only hero victims are credited this way.
                DamageSourceInfo attackId = TSingleton<CombatDamageManager>.GetInstance().GetEndAttackID(beKilled.InstanceID);
                if (attackId != null && (Time.time - TSingleton<CombatDataRemoteManager>.GetInstance().combatStarteTime) - attackId.AttackTime < iIndirectKillIntervalTime)
                {
                    int killerInstanceId = attackId.AttackInstanceID;
                    PlayerStatics killerStatis = GetPlayerStatics(killerInstanceId);
                    if (beKilled.staticData.RoleType == EACTORROLETYPE.Eactor_Type_Hero)
                    {
                        killerStatis.KillHeroNum.Value += 1;
                    }
                }
            }

            if (beKilled.staticData.RoleType == EACTORROLETYPE.Eactor_Type_Hero)
            {
                PlayerStatics beKilledStatis = GetPlayerStatics(beKilled.InstanceID);
                beKilledStatis.DeadTimes.Value += 1;
            }
        }

        public List<Vector3> ShopPointList
        {
            get
            {
                return m_mapShopPointList;
            }
        }

        public bool GodBossHasDead { get; set; }

        // Add Shop Point
        public void AddShopPoint(Vector3 spoint)
        {
            m_mapShopPointList.Add(spoint);
        }


        /// <summary>
        /// Looks in the name cache first, then in the Param Lua state: it pushes the global, reads
        /// it as an integer and pops it to keep the stack balanced. The value is cached under the
        /// bare name, and GetCombatGloableParam uses the same cache, so a name read from one
        /// package is later answered from the cache for the other. Returns false, with 0 out, only
        /// when neither source can answer.
        /// </summary>
        public bool GetGloableParam(string strParamName, out int iReturn)
        {
            if (m_dicLuaParam.ContainsKey(strParamName))
            {
                return m_dicLuaParam.TryGetValue(strParamName, out iReturn);
            }
            if (m_stateParam != null)
            {
                m_stateParam.GetGlobal(strParamName);
                iReturn = m_stateParam.ToInteger(1);
                m_stateParam.Pop(1);
                m_dicLuaParam.Add(strParamName, iReturn);
            }
            else
            {
                iReturn = 0;
                return false;
            }
            return true;
        }
        #region  for data killer

        /// <summary>
        /// RC4 with the per-match key m_SpeedPwd, so the same input gives the same output until
        /// Dispose draws a new key.
        /// </summary>
        public string EncryptSpeed(string data)
        {
            return RC4Crypt.RC4.Encrypt(data, m_SpeedPwd);
        }
        /// <summary>
        /// Acts only for a live character with a transform that is GetMainHeroMasterID, for
        /// non-empty data and a type already in the table. On an exact string mismatch it moves the
        /// character to (-1000, -1000, -1000) and sends CPI_KEY_DATA_CHECK_FAIL with 0 and
        /// CDT_SKILL_BULLET, whatever the type. The stored form is compared as is: encrypted for
        /// entries made by AddDataKiller, plain for entries made by UpdateDataKiller.
        /// </summary>
        public void ChectDataKiller(string type,string data, int roleid)
        {
            var c = DynamicCharactorMgr.GetInstance().FindCharactor(roleid);
            if (c == null || null == c.transform)
            {
                return;
            }
            if (data == string.Empty)
            {
                return;
            }
            if (c.InstanceID != GetMainHeroMasterID())
            {
                return;
            }

            if( m_CheckDataDir.ContainsKey(type) == false )
            {
                return;
            }

            if( data.Equals( m_CheckDataDir[type]) == false )
            {
                c.transform.position = new Vector3(-1000, -1000, -1000);
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((int)CombatProtocol.CPI_KEY_DATA_CHECK_FAIL,
                    new object[2] { 0, (byte)CheckDataType.CDT_SKILL_BULLET });
            }
        }

        /// <summary>
        /// Records the encrypted form of the first value seen for a type; later calls for that type
        /// are ignored. The guards are the same as in ChectDataKiller.
        /// </summary>
        public void AddDataKiller(string type, string data, int roleid)
        {
            var c = DynamicCharactorMgr.GetInstance().FindCharactor(roleid);
            if (c == null || null == c.transform)
            {
                return;
            }
            if (data == string.Empty)
            {
                return;
            }
            if (c.InstanceID != GetMainHeroMasterID())
            {
                return;
            }

            if( m_CheckDataDir.ContainsKey(type) == true )
            {
                return;
            }

            m_CheckDataDir.Add(type, EncryptSpeed(data));
        }

        /// <summary>
        /// Inserts or overwrites the stored value for a type with the data as given, without
        /// encryption. The guards are the same as in ChectDataKiller.
        /// </summary>
        public void UpdateDataKiller(string type, string data, int roleid)
        {
            var c = DynamicCharactorMgr.GetInstance().FindCharactor(roleid);
            if (c == null || null == c.transform)
            {
                return;
            }
            if (data == string.Empty)
            {
                return;
            }
            if( c.InstanceID != GetMainHeroMasterID())
            {
                return;
            }

            if( !m_CheckDataDir.ContainsKey(type))
            {
                m_CheckDataDir.Add(type, data);
            }
            else
            {
                m_CheckDataDir[type] = data;
            }
        }
        #endregion

        /// <summary>
        /// Works like GetGloableParam but reads from the CombatParam state, using the same shared
        /// cache.
        /// </summary>
        public bool GetCombatGloableParam(string strParamName, out int iReturn)
        {
            if (m_dicLuaParam.ContainsKey(strParamName))
            {
                return m_dicLuaParam.TryGetValue(strParamName, out iReturn);
            }
            if (m_stateCombatParam != null)
            {
                m_stateCombatParam.GetGlobal(strParamName);
                iReturn = m_stateCombatParam.ToInteger(1);
                m_stateCombatParam.Pop(1);
                m_dicLuaParam.Add(strParamName, iReturn);
            }
            else
            {
                iReturn = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when no combat state is loaded; otherwise it returns true only when the
        /// integer it reads is 1.
        /// </summary>
        public bool GetCombatGloableParamFun(int mapmodel, int paramtype)
        {
            if (m_stateCombatParam == null)
            {
                return false;
            }

            m_stateCombatParam.GetGlobal("GetStateByMapModel");
            m_stateCombatParam.PushInteger(mapmodel);
            m_stateCombatParam.PushInteger(paramtype);
            int i = m_stateCombatParam.ToInteger(1);
            m_stateCombatParam.Pop(1);
            return i == 1 ? true : false;
        }


        /// <summary>
        /// Creates a notifier the first time a player ID reports, then sets its value. Omitting
        /// progress sets 0.
        /// </summary>
        public void UpdatePlayerLoadingProgress(int playerCharId, int progress = 0)
        {
            if (!m_AllPlayersLoadingProgress.ContainsKey(playerCharId))
                m_AllPlayersLoadingProgress.Add(playerCharId, new TSimpleNotifier<int>());

            m_AllPlayersLoadingProgress[playerCharId].Value = progress;
        }

        #region 内部实现

        /// <summary>
        /// Returns null for an existing team, so callers must check first, as GetTeamStatics does.
        /// </summary>
        TeamStatics _AddTeamStatics(int iTeamID)
        {
            if (m_dicTeamStatics.ContainsKey(iTeamID))
                return null;

            TeamStatics statics = new TeamStatics(iTeamID);
            m_dicTeamStatics.Add(iTeamID, statics);

            return statics;
        }

        /// <summary>
        /// For each item ID, overwrites the buy and sell prices in gold, diamonds and god power
        /// with the server's ShopExDict entry. Items without an entry keep their configured prices.
        /// m_mapShopList must not be null.
        /// </summary>
        void _ResetRemoteBattleShop()
        {
            for (int i = 0; i < m_mapShopList.Count; ++i)
            {
                int id = m_mapShopList[i].ID;

                if (TSingleton<CombatDataRemoteManager>.GetInstance().ShopExDict.ContainsKey(id))
                {
                    m_mapShopList[i].BuyGoldPrice = TSingleton<CombatDataRemoteManager>.GetInstance().ShopExDict[id].GoldPrice;
                    m_mapShopList[i].SellGoldPrice = TSingleton<CombatDataRemoteManager>.GetInstance().ShopExDict[id].SellGoldPrice;
                    m_mapShopList[i].BuyDiamondPrice = TSingleton<CombatDataRemoteManager>.GetInstance().ShopExDict[id].DiamondPrice;
                    m_mapShopList[i].SellDiamondPrice = TSingleton<CombatDataRemoteManager>.GetInstance().ShopExDict[id].SellDiamondPrice;
                    m_mapShopList[i].BuyGodPowerPrice= TSingleton<CombatDataRemoteManager>.GetInstance().ShopExDict[id].GodPointPrice;
                    m_mapShopList[i].SellGodPowerPrice = TSingleton<CombatDataRemoteManager>.GetInstance().ShopExDict[id].SellGodPointPrice;
                }
            }
        }
        /// <summary>
        /// Rebuilds the ID index from the list, skipping null items. For a repeated ID the first
        /// item stays and the ID is logged. A null list leaves the previous index untouched.
        /// </summary>
        void _ConstructDictionary(List<ShopItemData> shopList)
        {
            if (shopList != null)
            {
                m_dicShopItems.Clear();
                for (int i = 0; i < shopList.Count; i++)
                {
                    if (shopList[i] != null)
                    {
                        if (!m_dicShopItems.ContainsKey(shopList[i].ID))
                        {
                            m_dicShopItems.Add(shopList[i].ID, shopList[i]);
                        }
                        else
                        {
                            DevDebug.Log(shopList[i].ID);
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// The battle time notifier; it starts at 300 and Dispose sets it back to 300.
        /// </summary>
        public SimpleNotifier m_BattleTime;

        /// <summary>
        /// Recomputes m_TotalGold for teams 1 and 2 as the sum of TotalGold over the characters
        /// that CombatDataRemoteManager lists for the team. Each charId goes through
        /// GetPlayerStatics, so it is mapped to an owner and created if missing. For example,
        /// members with 1200 and 800 give 2000. A team without team info gets 0.
        /// </summary>
        public void UpdateTotalGold()
        {
            TeamStatics[] TeamStaticsList = new TeamStatics[2];

            for (int i = 0; i < 2; ++i)
            {
                GetTeamStatics(i + 1, out TeamStaticsList[i]);
                if (TeamStaticsList[i] != null)
                {
                    CombatTeamInfo teamInfo = null;
                    int intTotalGold = 0;
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(i + 1, out teamInfo) && teamInfo != null)
                    {
                        for (int k = 0; k < teamInfo.teamCharList.Count; ++k)
                        {
                            int heroInstanceId = teamInfo.teamCharList[k].charId;

                            PlayerStatics statics = GetPlayerStatics(heroInstanceId);
                            if (statics != null)
                            {
                                intTotalGold += statics.TotalGold.Value;
                            }
                        }
                    }
                    TeamStaticsList[i].m_TotalGold.Value = intTotalGold;
                }
            }
        }


        /// <summary>
        /// Defaults that hold until initdata runs and overwrites them, with the same values used as
        /// its fallbacks.
        /// </summary>
        public int RepawnTimePer = 100;
        public int MoveSpeedR = 1000;

        #region
        private List<int> listMyPartnerInstanceId = new List<int>();
        private List<int> listEnemyPartnerInstanceId = new List<int>();
        #endregion
        /// <summary>
        /// The cache shared by both parameter getters, keyed by bare name. ReInit and Dispose clear
        /// it.
        /// </summary>
        private Dictionary<string, int> m_dicLuaParam = new Dictionary<string, int>();
        private List<ShopItemData> m_mapShopList = new List<ShopItemData>();
        private Dictionary<int, ShopItemData> m_dicShopItems = new Dictionary<int, ShopItemData>();
        private List<Vector3> m_mapShopPointList = new List<Vector3>();
        private CombatEndArgs m_pveCombatReport = new CombatEndArgs();

        /// <summary>
        /// Reset to false, and its listeners removed, by Dispose.
        /// </summary>
        public TSimpleNotifier<bool> m_BattleStarted = new TSimpleNotifier<bool>(false);
        public TSimpleNotifier<bool> m_BattleTeachStart = new TSimpleNotifier<bool>(false);

        /// <summary>
        /// The check table keyed by type. It holds the encrypted value from AddDataKiller or the
        /// plain value from UpdateDataKiller.
        /// </summary>
        private Dictionary<string, string> m_CheckDataDir = new Dictionary<string, string>();

        /// <summary>
        /// The starting values match the initdata fallbacks.
        /// </summary>
        public int DeadAddTime = 2;
        public int DeadAddLoopTime = 60;
        public int DeadAddStartTime = 300;
        public int ExposeTime = 3000;
        public int ExposeRate = 50;
        /// <summary>
        /// The per-match RC4 key, replaced in the constructor and in Dispose.
        /// </summary>
        private string m_SpeedPwd = string.Empty;


        /// <summary>
        /// Keyed by player char ID and filled by UpdatePlayerLoadingProgress. Dispose removes
        /// listeners and clears it.
        /// </summary>
        public Dictionary<int, TSimpleNotifier<int>> m_AllPlayersLoadingProgress = new Dictionary<int, TSimpleNotifier<int>>();

        public TSimpleNotifier<int> WinTeam;
        public TSimpleNotifier<int> WinReason;
        public TSimpleNotifier<int> WinKillNum;
        public TSimpleNotifier<int> m_BattleInitRate;
        public TSimpleNotifier<int> m_EnemyBattleInitRate;
        public TSimpleNotifier<int> m_BattleStartCountDownTime;

        public TSimpleNotifier<bool> m_AllLoaded;
        public TSimpleNotifier<bool> isInitFinished;

        public bool BServerStart;
        public float BattleTimer;
        
        public int FlashCD;
        public int Flash5V5CD;
        public int FlashDLD5V5CD;
        public int FlashRELAX5V5CD;

        public int Transmission5V5_CD;
        public int Transmission5V5DLD_CD;
        public int Transmission5V5RELAX_CD;
        public xGameUtility.TSimpleNotifier<bool> InCombatSever = new xGameUtility.TSimpleNotifier<bool>(false);//战斗中
        public OBGameState obGameState = OBGameState.PlayOB;
        #region
        public List<FriendData> friendList = new List<FriendData>();
        /// <summary>
        /// Reset by ChangeCurrentLevel and written as the last field of the snapshot.
        /// </summary>
        public bool BattleOpened;
        public int voiceRoomID;
        public bool isEnterVoiceRoom;
        public bool isHaveFriendsList;
        public bool CanMoveCamera;
        public bool PauseTeachGame;
        public bool IsReconnect;
        public bool UsedSkillFlash;
        #endregion
        public VideoRecordState videoRecordState = VideoRecordState.StopState;
        public bool DirSkillAuto;
        public bool NormalAttackTriggerChange;
        public bool DoubleFlash;
        public bool SpeedChange;
        public int AddAttackSpeedR;
        public int AddBaseAttackSpeedR;

        public bool ISOpenNewSkillOP;
        public bool ISTransForm;
        public bool bShowAIobjectCollider;
        /// <summary>
        /// Works like GetMainHeroID without the observer check, then resolves the hero to its
        /// OwnerID when the character exists. The check table methods compare characters against
        /// this ID.
        /// </summary>
        public int GetMainHeroMasterID()
        {
            int p = GetTeamActiveHeroID(PlayerTeamID);
            if (p < 0)
                p = TSingleton<CombatDataRemoteManager>.GetInstance().GetActiveHeroID();

            var c = DynamicCharactorMgr.GetInstance().FindCharactor(p);
            if( c != null)
            {
                p = c.OwnerID;
            }
            return p;
        }
        /// <summary>
        /// The active actor of the team given by EnmyTeamID.
        /// </summary>
        public int GetEnemyHeroInstanceID()
        {
            return GetTeamActiveHeroID(EnmyTeamID);
        }
        /// <summary>
        /// PT_ME gives index 0 of the partner list in observer mode. Otherwise it gives the main
        /// hero's OwnerID, or the main hero ID itself when no character is found. Other tags split
        /// by parity: an even value reads my partner list at value / 2 and an odd one reads the
        /// enemy list at value / 2, so 4 gives my[2] and 5 gives enemy[2]. Indexes past the end
        /// give -1.
        /// </summary>
        public int GetPlayerInstanceIDByTag(PlayerTag playerTag)
        {
            int iReturn = -1;
            if (playerTag == PlayerTag.PT_ME)
            {
                if (m_bObserverMode)
                {
                    if (listMyPartnerInstanceId.Count > 0)
                    {
                        iReturn = listMyPartnerInstanceId[0];
                    }
                }
                else
                {
                    /*
                     这里是主英雄控制者 ID 也是造英雄时的OwnerID
                     */
                    DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor(GetMainHeroID());

                    if (charactor == null)
                    {
                        iReturn = GetMainHeroID();
                    }
                    else
                    {
                        iReturn = charactor.OwnerID;
                    }


                }
            }
            else
            {
                int iPlayerTag = (int)playerTag;
                int offsetValue = iPlayerTag / 2;
                if (iPlayerTag % 2 == 0)
                {
                    if (listMyPartnerInstanceId.Count > offsetValue)
                    {
                        iReturn = listMyPartnerInstanceId[offsetValue];
                    }
                }
                else
                {
                    if (listEnemyPartnerInstanceId.Count > offsetValue)
                    {
                        iReturn = listEnemyPartnerInstanceId[offsetValue];
                    }
                }
            }

            return iReturn;
        }

        #region 地图 属性
        /// <summary>
        /// Spawn points keyed by the integer in each object's name, team statistics keyed by team
        /// ID, and player statistics keyed by owner ID.
        /// </summary>
        Dictionary<int, GameObject> m_dicSpawnPoint;
        Dictionary<int, TeamStatics> m_dicTeamStatics;
        Dictionary<int, PlayerStatics> m_dicPlayerStatics;
        GameObject m_curLevel = null;
        #endregion

        /// <summary>
        /// -1 means not resolved. The PlayerTeamID setter and SetTeamActiveHeroID reset it.
        /// </summary>
        private int m_iMainHeroID = -1;
        /// <summary>
        /// The Param and CombatParam Lua states. They are null when not loaded, which makes the
        /// getters return false.
        /// </summary>
        xGameUtility.Unilua.xGameLuaMgr m_stateParam = null;
        xGameUtility.Unilua.xGameLuaMgr m_stateCombatParam = null;
        private int m_PlayerTeamID;

        /// <summary>
        /// In observer mode, GetMainHeroID returns -1, SetTeamActiveHeroID refuses, and
        /// CurrentTeamID and GetPlayerInstanceIDByTag follow their observer rules.
        /// </summary>
        public bool m_bObserverMode = false;
        public bool m_bOBStarted = false;

        /// <summary>
        /// The seconds a last hit stays eligible for an indirect kill. initdata overwrites it, with
        /// 0 when no combat state is loaded, because that call's result is not checked.
        /// </summary>
        private int iIndirectKillIntervalTime = 5;
    }
}
