/*
 * Sets up and tears down one battle scene as a Unity component. Awake clears the texture and asset
 * caches, then OnStartAwake picks the map ID and creates or initialises the data singletons. It
 * then loads the battle UI prefab, records the GameController object and its child lists in static
 * fields, and starts a server heartbeat coroutine. On its first Update the level is loaded and the
 * PVE or PVP strategy components are attached, after which every frame drives GameStateMgr.
 * OnDestroy stops the heartbeat, disposes the same singletons and nulls the static references, so
 * the next battle starts from empty state.
 */
using AbMgr;
using System;
using System.Collections;
using selneRo.GameLogic;
using selneRo.GameLogic.CharactorEventTrigger;
using selneRo.GameLogic.CharactorTriggerTag;
using selneRo.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.ItemUnit;
using selneRo.GameLogic.Others.AmuletSystem;
using selneRo.GameLogic.Others.SceneMgr;
using selneRo.GameLogic.SelectTarget;
using selneRo.GameLogic.Skill.SkillEffect;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;
using selneRo.Project.Assets.Scripts.GameLogic.Buff;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Camera;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameData.FX;
using xGameEngine.Audio;
using xGameEngine.FX;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameEngine.TriggerEvent;
using xGameEngine.TriggerTag;
using xGameUtility;
using xGameUtility.UniluaManager;
using selneRo.DataManager.CharCluster;
using selneRo.DataManager.Item;
using selneRo.DataManager.FXConfig;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy {
    /// <summary>
    /// Attached to the scene's battle root; its static fields are how other code reaches the
    /// GameController hierarchy while a battle is alive.
    /// </summary>
    public class GameLogicMain:UnityEngine.MonoBehaviour {

        /// <summary>
        /// Assigned in OnStartAwake only when an object tagged GameController exists, and reset to
        /// null in OnDestroy.
        /// </summary>
        public static UnityEngine.GameObject m_gameCtrl;

        /// <summary>
        /// Children of the GameController found by name; the soldier list is looked up under
        /// "soliderlist", and each field is null if that child is missing.
        /// </summary>
        public static UnityEngine.Transform m_herolist, m_soldierist, m_buildlist, m_otherlist;

        /// <summary>
        /// When true, OnDestroy skips clearing the resource loader's pending tasks.
        /// </summary>
        public static bool Quited;

        /// <summary>
        /// Copied into FXController.Enable once in OnStartAwake; setting it afterwards does not
        /// reach FXController through this class.
        /// </summary>
        public bool EnableFX {
            get;
            set;
        }

        /// <summary>
        /// Counts heartbeat ticks from 0 to 3, so every fourth tick also asks for the general
        /// server time.
        /// </summary>
        private int nHeartTime = 0;

        /// <summary>
        /// Makes Update run _InitLevel and the switch to the battle state exactly once.
        /// </summary>
        private bool bInited = false;
        /// <summary>
        /// While true, Update does nothing; both Awake and OnStartAwake clear it.
        /// </summary>
        private bool bNeedWaitResLoadComplete = false;

        /// <summary>
        /// 外部战斗界面的预制名
        /// </summary>
        public string LevelViewUI = "UIPrefab/BattleView0613/BattleViewRoot";
        /// <summary>
        /// 战斗逻辑主界面的预制名
        /// </summary>
        public string LevelReact = "levelBehaviour";
        // 初始化。
        void OnStartAwake(string strData) {
            // Called from Awake with a null argument, so everything below runs before the first
            // Update.
            bNeedWaitResLoadComplete = false;
            // An optional XDataGameLogicMain on the same object overrides the enabled flag and
            // both prefab names set in the inspector.
            XDataGameLogicMain tempData = GetComponent<XDataGameLogicMain>();
            if (tempData != null) {
                enabled = tempData.enabled;
                LevelReact = tempData.LevelReact;
                LevelViewUI = tempData.LevelViewUI;
                // For teaching views only the last path segment is kept and used as a key into
                // UIPrefabManager.UIDefine; for example "UIPrefab/X/TeachView" becomes
                // "TeachView", and the mapped prefab path is what gets loaded below.
                if (LevelViewUI.Contains("Teach"))
                {
                    string[] strs = LevelViewUI.Split('/');
                    if (strs.Length > 0)
                    {
                        LevelViewUI = strs[strs.Length - 1];
                        LevelViewUI = UIPrefabManager.UIDefine[LevelViewUI];
                    }
                }
                UnityEngine.Debug.Log("......................" + LevelViewUI);
            }
            // The skill-test and FX-editor roots are recognised by object name and force the
            // language type; the skill-test root also initialises LevelInfoManager here, ahead of
            // the shared setup.
            if (gameObject.name == "camera_rootskill") {
                TSingleton<LanguageManager>.GetInstance().setCurLanguageType((int)LANGUAGE_TYPE.MANDABIHUA);
                TSingleton<LevelInfoManager>.GetInstance().Init();
            } else if (gameObject.name == "camera_rootfx")
                TSingleton<LanguageManager>.GetInstance().setCurLanguageType((int)LANGUAGE_TYPE.MANDABIHUA);
            // TargetMapID is set on LevelInfoManager before InitFunParam and the data managers
            // below are created.
            _SetMapID();
            TSingleton<LevelInfoManager>.GetInstance().InitFunParam();
            // Managers called only through GetInstance are just being created here; the ones
            // followed by Init are also loaded.
            TSingleton<CharactorDataStrictMgr>.GetInstance();
            TSingleton<AICharactorDataMgr>.GetInstance();
            AICharactorManger.GetInstance();
            TSingleton<BoxDataManager>.GetInstance();
            TSingleton<DynamicCharactorDataMgr>.GetInstance();
            TSingleton<CharactorAnimationDataMgr>.GetInstance();
            TSingleton<ActorLevelDataManager>.GetInstance().Init();
            TSingleton<SkillDataManager>.GetInstance().Init();
            TSingleton<SkillEffectDataManager>.GetInstance().Init();

            TSingleton<TriggerTagManager>.GetInstance().Init();
            TSingleton<EventTriggerDataManager>.GetInstance().Init();
            TSingleton<DynamicCharEventTriggerProcesserMgr>.GetInstance().Init();

            TSingleton<BattleShopShowListMgr>.GetInstance().Init();
            TSingleton<MapInfoManager>.GetInstance().Init();
            TSingleton<ServerInfoManager>.GetInstance().Init();

            TSingleton<FXController>.GetInstance();
            TSingleton<CameraActionDataManager>.GetInstance();
            TSingleton<BattlePropManager>.GetInstance();

            TSingleton<CharClusterDataMgr>.GetInstance().Init();
            SelectTargetHelper.init();

            TSingleton<FXConfig>.GetInstance().Init();
            // The scene grid of any previous battle is released and built again for this level
            // (the attack button's target search reads it); InitWayPoint fills it further down, only in PVE.
            TSingleton<SceneMgr>.GetInstance().BeginStart();
            TSingleton<FxDataManager>.GetInstance();
            // Effects are always switched on at battle start, regardless of earlier state.
            EnableFX = true;
            TSingleton<FXController>.GetInstance().Enable = EnableFX;

            // If this UI anchor is not found, the battle UI is still loaded but never parented
            // into the UI hierarchy.
            UnityEngine.GameObject gameRootCmramAnchor = UnityEngine.GameObject.Find("UI Root (2D)/Camera/Anchor");

            UnityEngine.GameObject level = null;
            // Skill-test root: loads the test view and replaces LevelReact, which _InitLevel later
            // hands to GameStrategyPVE. It attaches an audio delegate to a SoundController-tagged
            // object if one exists, and it is the only branch that initialises the shop
            // combination data and the object cache pool.
            if (gameObject.name == "camera_rootskill") {
                level = (UnityEngine.GameObject)FS.LoadUI(
                    "UIPrefab/BattleView_skilltest",
                    typeof(UnityEngine.GameObject)
                );
                LevelReact = "SkilltestLevel";
                AbResMgr.Instance();
                UnityEngine.GameObject obj = UnityEngine.GameObject.FindGameObjectWithTag("SoundController");
                if (obj) {
                    obj.AddComponent<AudioControllerDelegate>();
                }
                TSingleton<ShopItemCombinationDataMgr>.GetInstance().Init();
                TSingleton<GameObjectCacheMgr>.GetInstance().Init();

            } else if (gameObject.name == "camera_rootfx") {
                level = (UnityEngine.GameObject)xGameUtility.FS.LoadUI("UIPrefab/BattleView_FxEditor", typeof(UnityEngine.GameObject));
                LevelReact = "SkilltestLevel";
                AbMgr.AbResMgr.Instance();
                UnityEngine.GameObject obj = UnityEngine.GameObject.FindGameObjectWithTag("SoundController");
                if (obj)
                {
                    obj.AddComponent<AudioControllerDelegate>();
                }
            }
            else {
                // Normal battles load LevelViewUI, which may have been replaced by the data
                // component or the teaching lookup above.
                level = (UnityEngine.GameObject)FS.LoadUI(
                    LevelViewUI,
                    typeof(UnityEngine.GameObject)
                );
            }
                

            // The view is attached only when both the anchor and the loaded prefab exist.
            if (null != gameRootCmramAnchor && null != level) {
                xGameUtility.Helper.xGameObjectUtility.xGameAddChild(gameRootCmramAnchor, level);
            }
            // Marked complete even when the prefab failed to load, since it is set regardless of
            // the null checks above.
            TSingleton<CombatDataRemoteManager>.GetInstance().CombatUILoadComplete = true;

            UnityEngine.GameObject gameCtrl = UnityEngine.GameObject.FindGameObjectWithTag("GameController");

            // Returning here leaves the static references unset, skips waypoints and never starts
            // the heartbeat; _InitLevel will also bail out on the same missing object.
            if (null == gameCtrl) {
                DevDebug.LogError("gameCtrl is null");
                return;
            }

            m_gameCtrl = gameCtrl;

            m_herolist = gameCtrl.transform.FindChild("herolist");
            m_soldierist = gameCtrl.transform.FindChild("soliderlist");
            m_buildlist = gameCtrl.transform.FindChild("buildlist");
            m_otherlist = gameCtrl.transform.FindChild("otherlist");

            // Waypoints are built into the scene grid only for PVE.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE) {
                TSingleton<SceneMgr>.GetInstance().InitWayPoint();
            }
            // The interval comes from RemoteManager.HEARTNEEDTIME; the loop keeps running until
            // StopAllCoroutines in OnDestroy.
            StartCoroutine(SendCombatHeart(TSingleton<RemoteManager>.GetInstance().HEARTNEEDTIME));
        }

        void Awake() {
            // Caches from the previous scene are dropped before any new battle data or UI is
            // loaded by OnStartAwake.
            TextureResMgr.Instance.Dispose();
            HeroPictureManager.Instance.ClearAll();
            Singleton<CAssetManager>.instance.RemoveAllCachedAssets();
            Singleton<CAssetManager>.instance.UnloadAssetBundles(false);
            bNeedWaitResLoadComplete = false;
            OnStartAwake(null);
        }

        // 释放
        void OnDestroy() {
            // Stops the heartbeat first, so no server-time request is sent while the managers
            // below are being disposed.
            StopAllCoroutines();
            // Amulet data of every character except the client's own is cleared.
            TSingleton<AmuletSystemMgr>.GetInstance().ClearCharaotrAmuletExceptClientOwner();
            TSingleton<FXController>.GetInstance().Dispose();
            CharactorHelper.RestActorCreator();
            DynamicCharactorMgr.GetInstance().Dispose();
            TSingleton<LevelInfoManager>.GetInstance().Dispose();
            AICharactorManger.GetInstance().Dispose();
            TSingleton<LevelEventManager>.GetInstance().Dispose();
            TSingleton<UniluaManager>.GetInstance().Dispose();
            TSingleton<SkillEffectInvoker>.GetInstance().Dispose();
            TSingleton<BuffCachePool>.GetInstance().Dispose();
            TSingleton<AbnormalManager>.GetInstance().Dispose();
            TSingleton<RoleInOneSightMgr>.GetInstance().Dispose();
            TSingleton<CharactorBuffActionMgr>.GetInstance().Dispose();
            TSingleton<ReactableLib>.GetInstance().Dispose();
            TSingleton<CharClusterDataMgr>.GetInstance().Dispose();
            TSingleton<ClusterCharactorMgr>.GetInstance().Dispose();
            TSingleton<CombatStrategy>.GetInstance().Dispose();
            TSingleton<BattlePlayerBagManager>.GetInstance().Dispose();
            TSingleton<CharactorTagManager>.GetInstance().Dispose();
            TSingleton<DynamicCharEventTriggerMgr>.GetInstance().Dispose();
            TSingleton<ItemUnitMgr>.GetInstance().Dispose();
            // When Quited is true the resource load tasks are left alone.
            if (!Quited) {
                AbResMgr.Instance().ClearResLoadTask(true);
            }
            TSingleton<CombatDataRemoteManager>.GetInstance().Dispose();
            SelectTargetHelper.dispose();
            TSingleton<ActorLevelDataManager>.GetInstance().RemoveHeroData();
            TSingleton<FXConfig>.GetInstance().Dispose();
            TSingleton<SkillDataManager>.GetInstance().Dispose();
            TSingleton<SkillEffectDataManager>.GetInstance().Dispose();
            TSingleton<TriggerTagManager>.GetInstance().Dispose();
            TSingleton<EventTriggerDataManager>.GetInstance().Dispose();
            TSingleton<DynamicCharEventTriggerProcesserMgr>.GetInstance().Dispose();
            // Saved as one step of the teardown, before the scene grid is released.
            TSingleton<ServerPackInfo>.GetInstance().SaveMsgRaw();
            TSingleton<SceneMgr>.GetInstance().Dispose();
            TSingleton<EyeAiInfoManager>.GetInstance().Dispose();
            Singleton<EventRouter>.GetInstance().Dispose();
            // Nulled so code running in the next scene cannot reach objects from this battle.
            m_gameCtrl = null;
            m_herolist = null;
            m_soldierist = null;
            m_buildlist = null;
            m_otherlist = null;
            if (!Quited) {
                AbResMgr.Instance().ClearResLoadTask(true);
            }
        }

        // update.
        void Update() {
            // Initialisation is deferred to the first Update, so every object created in Awake,
            // including the GameController children, exists by then.
            if (bNeedWaitResLoadComplete)
                return;
            if (bInited == false) {
                bInited = true;
                _InitLevel();
                // The battle state is entered even if _InitLevel returned early without attaching
                // strategies.
                TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_Battle);
            }
            // GameStateMgr is advanced with the frame's deltaTime on every rendered frame, not on
            // Unity's fixed timestep.
            TSingleton<GameStateMgr>.GetInstance().FixedUpdate(UnityEngine.Time.deltaTime);
        }


        /// <summary>
        /// 应用退出是清空战斗
        /// </summary>
        void OnApplicationQuit()
        {
            // On exit only the network manager is disposed here; the other singletons are handled
            // by OnDestroy.
            TSingleton<RemoteManager>.GetInstance().Dispose();
        }

        /// <summary>
        /// 游戏从后台切回时清空战斗模块
        /// </summary>
        /// <param name="value"></param>
        void OnApplicationPause(bool value)
        {
            // Only PVP reacts: when the app resumes (value is false), auto-reconnect to the
            // publish server is flagged before the remote connection is disposed.
            if(TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                if (!value)
                {
                    TSingleton<SocketExceptionMgr>.GetInstance().IsAutoConnectPublishServer = true;
                    TSingleton<RemoteManager>.GetInstance().Dispose();
                }
            }
        }

        /// <summary>
        /// 设置地图ID
        /// </summary>
        void _SetMapID() {
            // Map modes JCSD5 to JCSD10 give TargetMapID 5 to 10, so JCSD7 gives 7; any other
            // mode, including normal battles, gives 1.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD5) {
                TSingleton<LevelInfoManager>.GetInstance().TargetMapID = 5;
            } else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD6) {
                TSingleton<LevelInfoManager>.GetInstance().TargetMapID = 6;
            } else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD7) {
                TSingleton<LevelInfoManager>.GetInstance().TargetMapID = 7;
            } else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD8) {
                TSingleton<LevelInfoManager>.GetInstance().TargetMapID = 8;
            }else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD9) {
                TSingleton<LevelInfoManager>.GetInstance().TargetMapID = 9;
            }else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD10) {
                TSingleton<LevelInfoManager>.GetInstance().TargetMapID = 10;
            }
            else {
                TSingleton<LevelInfoManager>.GetInstance().TargetMapID = 1;
            }
        }

        /// <summary>
        /// 初始化关卡相似
        /// </summary>
        void _InitLevel() {
            // A missing GameController or a ChangeCurrentLevel call returning false aborts
            // everything below, so no strategy, camera or event components get attached.
            var gameCtrl = UnityEngine.GameObject.FindGameObjectWithTag("GameController");

            if (null == gameCtrl) {
                return;
            }

            // The level ID for ChangeCurrentLevel is chosen per map mode by the branches below;
            // for example JCSD6 passes 6, and any mode not listed passes 1.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD5) {
                if (!TSingleton<LevelInfoManager>.GetInstance().ChangeCurrentLevel(5, gameCtrl))
                    return;
            } else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD6) {
                if (!TSingleton<LevelInfoManager>.GetInstance().ChangeCurrentLevel(6, gameCtrl))
                    return;
            } else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD7) {
                if (!TSingleton<LevelInfoManager>.GetInstance().ChangeCurrentLevel(7, gameCtrl))
                    return;
            } else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD8) {
                if (!TSingleton<LevelInfoManager>.GetInstance().ChangeCurrentLevel(8, gameCtrl))
                    return;
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD9) {
                if (!TSingleton<LevelInfoManager>.GetInstance().ChangeCurrentLevel(11, gameCtrl))
                    return;
            }
            else if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.JCSD10) {
                if (!TSingleton<LevelInfoManager>.GetInstance().ChangeCurrentLevel(10, gameCtrl))
                    return;
            }
            else {
                if (!TSingleton<LevelInfoManager>.GetInstance().ChangeCurrentLevel(1, gameCtrl))
                    return;
            }
            // PVE gets GameStrategyPVE with the current LevelReact name, and PVP gets
            // GameStrategyPVP. Both modes add CameraStrategyPVE to this object.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE) {
                GameStrategyPVE gameStrategy = gameCtrl.AddComponent<GameStrategyPVE>();
                gameStrategy.SetLevelReact(LevelReact);
                gameObject.AddComponent<CameraStrategyPVE>();
            } else {
                gameCtrl.AddComponent<GameStrategyPVP>();
                gameObject.AddComponent<CameraStrategyPVE>();
            }
            // InitStrategy runs only after the strategy and event components have been added to
            // the GameController.
            gameCtrl.AddComponent<GameListenEvent>();
            TSingleton<CombatStrategy>.GetInstance().InitStrategy();

            // In PVP, a creation list already received from the server is passed to the PVP
            // strategy that was added just above.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().creatList != null && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP) {
                GameStrategyPVP gamestrategy = gameCtrl.GetComponent<GameStrategyPVP>();
                if (gamestrategy != null) {
                    gamestrategy.OnServerNotifyBattleInit(TSingleton<CombatDataRemoteManager>.GetInstance().creatList);    
                }
            }

            // The effect level is set last, after all strategy components exist.
            TSingleton<FXController>.GetInstance().FXBaddish = FXData.FXBadd.Lv4;
       }

        /// <summary>
        /// 超时发送战场心跳包
        /// </summary>
        /// <returns></returns>
        IEnumerator SendCombatHeart(float fTime) {
            // Runs until the coroutine is stopped. With fTime = 5, combat server time is requested
            // at 5, 10, 15 and 20 seconds, and at 20 seconds the fourth tick also requests server
            // time and resets the counter.
            while (true) {
                yield return new UnityEngine.WaitForSeconds(fTime);
                TSingleton<RemoteManager>.GetInstance().GetCombatServerTime();
                nHeartTime++;
                if (nHeartTime == 4) {
                    TSingleton<RemoteManager>.GetInstance().GetServerTime();
                    nHeartTime = 0;
                }
            }
        }
            
    }


}
