/*
 * Coordinates app-wide setup and teardown by touching a long roster of singleton managers in fixed
 * orders. InitGame brings up the server message handlers, the state machine and the object cache
 * pool, and InitData or its coroutine twin SynInitData then obtains the data managers. Both load
 * paths set the shared m_bInit flag, which makes a later InitData call return at once. ReqUserData
 * sends the post-login requests once per session, guarded by Logined. UserLogOut clears those
 * flags and disposes or destroys the per-user systems, while NotifyGameHangup reports pause and
 * resume transitions to the server.
 */
using System;
using System.Collections.Generic;
using xGameEngine.MemCache;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.GameStates;
using xGameUtility;
using selneRo.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using xGameEngine.TriggerEvent;
using xGameEngine.TriggerTag;
using selneRo.GameLogic.CharactorEventTrigger;
using selneRo.DataManager.Item;
using selneRo.DataManager;
using selneRo.DataManager.HeroSkins;
using selneRo.GameLogic.Store.BattleShop;
using xGameEngine.FX;
using xGameData.FX;
using selneRo.DataManager.HonorData;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.GameLogic.Others.CharactorInfoSystem;
using selneRo.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.GameLogic.Others.Precache;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.GameLogic.Others.TalentSystem;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.GameLogic.Others.LeagueSystem;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.GameLogic.Others.MonthCardSystem;
using selneRo.GameLogic.Others.ShapeFrameSystem;
using selneRo.GameLogic.Others.UserSuggestSystem;
using selneRo.GameLogic.Others.WeekFree;
using selneRo.GameLogic.Others.Config;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.GameLogic.Others.Rank;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.GameLogic.GameHallLogic.Chip;
using selneRo.GameLogic.Store;
using selneRo.DataManager.Amulet;
using selneRo.DataManager.BattleNotice;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow;
using selneRo.DataManager.WeaponData;

namespace selneRo.GameLogic.GameStrategy
{
    /// <summary>
    /// 负责游戏全局的逻辑管理
    /// </summary>
    public class GameManager : TSingleton<GameManager>, IDisposable
    {
        /// <summary>
        /// The state is sent to the server as a single byte, so the numeric values 0 and 1 are what
        /// goes in the message and must stay fixed.
        /// </summary>
        public enum ClientHangupState
        {
            ClientHangupState_Hangup = 0,
            ClientHangupState_Active = 1
        }

        public GameManager()
            : base()
        {
        }

        /// <summary>
        /// Set by InitData, by SynInitData when it finishes, or through Inited, and cleared by
        /// UserLogOut so the data managers are obtained again after a relogin.
        /// </summary>
        private bool m_bInit = false;

        /// <summary>
        /// Must run before FixedUpdate, which forwards to the GameStateMgr obtained here. Unlike
        /// InitData it has no guard, so nothing stops a second call from running
        /// GameObjectCacheMgr.Init again.
        /// </summary>
        public void InitGame()
        {
            // 注册服务端网络处理回调 --  加载复杂逻辑脚本
            TSingleton<SeverMessageDelegate>.GetInstance();

            //状态机初始化
            TSingleton<GameStateMgr>.GetInstance();

            // Records the sleep timeout Unity reports at this moment, so it can be read later
            // through SleepTimeOut.
            SleepTimeOut = UnityEngine.Screen.sleepTimeout;

            //initalize object cache pool
            TSingleton<GameObjectCacheMgr>.GetInstance().Init();
        }

        /// <summary>
        /// Blocking version of the data load. Each GetInstance result is discarded, so the call is
        /// made only to have that manager's singleton obtained before play, and only
        /// LevelInfoManager also gets an explicit Init call.
        /// </summary>
        public void InitData()
        {
            // Once an earlier call or a finished SynInitData has set the flag, this returns at
            // once; UserLogOut clears it to allow a reload.
            if (m_bInit)
                return;
            // The flag is set before loading rather than after, so if one of the calls below
            // throws, it stays true and later calls will not retry the list.
            m_bInit = true;
            DevDebug.Log("GameManager::InitData");
            TSingleton<CharactorAnimationDataMgr>.GetInstance();
            TSingleton<DynamicCharactorDataMgr>.GetInstance();
            TSingleton<BoxDataManager>.GetInstance();
            TSingleton<ActorLevelDataManager>.GetInstance();
            TSingleton<MapInfoManager>.GetInstance();
            TSingleton<ErrorManager>.GetInstance();
            TSingleton<GameStoreDataManager>.GetInstance();
            TSingleton<UserData>.GetInstance();
            TSingleton<CombatDataRemoteManager>.GetInstance();
            TSingleton<BattleShopItemDataMgr>.GetInstance();
            TSingleton<LevelInfoManager>.GetInstance().Init();
            TSingleton<ShopItemCombinationDataMgr>.GetInstance();
            TSingleton<BattleShopHeroRecommondDataMgr>.GetInstance();
            TSingleton<HeroSkinsDataManager>.GetInstance();
            TSingleton<PlayerHonorDataManager>.GetInstance();
            TSingleton<AbnormalActionManger>.GetInstance();
            TSingleton<FXController>.GetInstance();
            TSingleton<BattlePropManager>.GetInstance();
            TSingleton<BattleShopManager>.GetInstance();
            TSingleton<PrecacheManager>.GetInstance();
            TSingleton<LodResManager>.GetInstance();
            TSingleton<FxDataManager>.GetInstance();
        }

        /// <summary>
        /// Coroutine variant that spreads the loads across frames: there are 22 yield return 0
        /// steps between 23 managers, and under Unity's coroutine runner each one hands control
        /// back for a frame. It also obtains WeaponeDataManager and has no m_bInit guard at entry.
        /// It sets the flag only after the last manager, so code polling Inited sees true only once
        /// every manager has been touched.
        /// </summary>
        public System.Collections.IEnumerator SynInitData()
        {
            TSingleton<CharactorAnimationDataMgr>.GetInstance();
            yield return 0;
            TSingleton<DynamicCharactorDataMgr>.GetInstance();
            yield return 0;
            TSingleton<BoxDataManager>.GetInstance();
            yield return 0;
            TSingleton<ActorLevelDataManager>.GetInstance();
            yield return 0;
            TSingleton<MapInfoManager>.GetInstance();
            yield return 0;
            TSingleton<ErrorManager>.GetInstance();
            yield return 0;
            TSingleton<GameStoreDataManager>.GetInstance();
            yield return 0;
            TSingleton<UserData>.GetInstance();
            yield return 0;
            TSingleton<CombatDataRemoteManager>.GetInstance();
            yield return 0;
            TSingleton<BattleShopItemDataMgr>.GetInstance();
            yield return 0;
            TSingleton<LevelInfoManager>.GetInstance().Init();
            yield return 0;
            TSingleton<ShopItemCombinationDataMgr>.GetInstance();
            yield return 0;
            TSingleton<BattleShopHeroRecommondDataMgr>.GetInstance();
            yield return 0;
            TSingleton<HeroSkinsDataManager>.GetInstance();
            yield return 0;
            TSingleton<PlayerHonorDataManager>.GetInstance();
            yield return 0;
            TSingleton<WeaponeDataManager>.GetInstance();
            yield return 0;
            TSingleton<AbnormalActionManger>.GetInstance();
            yield return 0;
            TSingleton<FXController>.GetInstance();
            yield return 0;
            TSingleton<BattlePropManager>.GetInstance();
            yield return 0;
            TSingleton<BattleShopManager>.GetInstance();
            yield return 0;
            TSingleton<PrecacheManager>.GetInstance();
            yield return 0;
            TSingleton<LodResManager>.GetInstance();
            yield return 0;
            TSingleton<FxDataManager>.GetInstance();
            // If the coroutine is stopped early, this line is never reached, so a later InitData
            // call would run its whole list again.
            m_bInit = true;
        }

        /// <summary>
        /// Advances the state machine by Unity's fixed timestep, using the GameStateMgr obtained in
        /// InitGame.
        /// </summary>
        public void FixedUpdate()
        {
            TSingleton<GameStateMgr>.GetInstance().FixedUpdate(UnityEngine.Time.fixedDeltaTime);
        }

        /// <summary>
        /// Disposes the networking, state machine, trigger and honor services. Unlike UserLogOut,
        /// it calls no Destory and leaves m_bInit and Logined untouched.
        /// </summary>
        public void Dispose()
        {
            TSingleton<UserData>.GetInstance().Dispose();
            TSingleton<SeverMessageDelegate>.GetInstance().Dispose();
            TSingleton<GameStateMgr>.GetInstance().Dispose();
            TSingleton<SocketExceptionMgr>.GetInstance().Dispose();
            TSingleton<RemoteManager>.GetInstance().Dispose();
            TSingleton<TriggerTagManager>.GetInstance().Dispose();
            TSingleton<EventTriggerDataManager>.GetInstance().Dispose();
            TSingleton<DynamicCharEventTriggerProcesserMgr>.GetInstance().Dispose();
            TSingleton<PlayerHonorSystem>.GetInstance().Dispose();
        }

        /// <summary>
        /// Logined makes the three requests go out once per session, and UserLogOut resets it so
        /// the next login sends them again.
        /// </summary>
        public void ReqUserData()
        {
            if (Logined == false)
            {
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.LOGIN_SUB_GET_CHAR_INFO, null);
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.UER_REQUSET_ALL_DEPOT_INFO, null);
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(52, null);
                // Set right after sending, without waiting for any reply, so calling this again
                // will not re-request data whose reply never arrived.
                Logined = true;
            }
        }

        /// <summary>
        /// Set by UserLogOut and never cleared in this class, so it stays true from the first
        /// logout onward.
        /// </summary>
        public bool IsLogOut { get { return _isLogOut; } }

        private bool _isLogOut = false;
        public bool Logined = false;

        /// <summary>
        /// Tears down the per-user session and resets m_bInit and Logined so the next login reloads
        /// data and resends requests. Many systems are disposed first and destroyed further down,
        /// so the next GetInstance after relogin builds a new instance. Some, such as UserData,
        /// RemoteManager and FriendSystem, are only disposed, and the data managers loaded by
        /// InitData are only destroyed.
        /// </summary>
        public void UserLogOut()
        {
            m_bInit = false;
            _isLogOut = true;
            Logined = false;
            TSingleton<UserData>.GetInstance().LoginData.ClearData();
            // Reconnection is switched off before RemoteManager is disposed on the next line; keep
            // this order when editing.
            TSingleton<RemoteManager>.GetInstance().BReConnected = false;
            TSingleton<RemoteManager>.GetInstance().Dispose();
            TSingleton<UserData>.GetInstance().Dispose();
            FriendSystem.Instance.Dispose();
            TSingleton<CharInfoSystem>.GetInstance().Dispose();
            TSingleton<PlayerHonorSystem>.GetInstance().Dispose();
            TSingleton<BroadcastSystem>.GetInstance().Dispose();
            TSingleton<GameHallLogic.ChatSystem.ChatSystem>.Destory();
            TSingleton<MailSystem>.GetInstance().Dispose();
            TSingleton<NearRoomManager>.GetInstance().Dispose();
            TSingleton<RoomManager>.GetInstance().Dispose();
            TSingleton<PlayerDepot>.GetInstance().Dispose();
            TSingleton<GroupInviteDataMgr>.GetInstance().Dispose();
            TSingleton<MsgInviteDataMgr>.GetInstance().Dispose();
            TSingleton<InscriptionSystem>.GetInstance().Dispose();
            TSingleton<TalentSystem>.GetInstance().Dispose();
            TSingleton<PackageSystem>.GetInstance().Dispose();
            TSingleton<CorpsSystem>.GetInstance().Dispose();
            TSingleton<LeagueSystem>.GetInstance().Dispose();
            // The logout UI event is raised after the systems above are disposed but before the
            // Destory calls below, so handlers run while the singletons further down have not yet
            // been destroyed.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyUserLogout, null);
            TSingleton<ChargeSystem>.Destory();
            TSingleton<MonthCardSystem>.Destory();
            TSingleton<ShapeFrameSystem>.Destory();
            TSingleton<UserSuggestSystem>.Destory();
            TSingleton<WeekFreeHeroManager>.Destory();
            TSingleton<PackageAwardSystem>.Destory();
            TSingleton<TimeLimitItemMgr>.Destory();
            TSingleton<UserItemOwnStateMgr>.Destory();
            // InscriptionSystem, TalentSystem, PackageSystem, CorpsSystem and LeagueSystem were
            // disposed before the UI event and are only destroyed now.
            TSingleton<InscriptionSystem>.Destory();
            TSingleton<TalentSystem>.Destory();
            TSingleton<PackageSystem>.Destory();
            TSingleton<CorpsSystem>.Destory();
            TSingleton<LeagueSystem>.Destory();
            // From here each system is disposed and then destroyed back to back, always Dispose
            // before Destory.
            TSingleton<PromoteActivityMgr>.GetInstance().Dispose();
            TSingleton<PromoteActivityMgr>.Destory();
            TSingleton<ConfigManager>.GetInstance().Dispose();
            TSingleton<ConfigManager>.Destory();
            TSingleton<ServerConfigManager>.GetInstance().Dispose();
            TSingleton<ServerConfigManager>.Destory();
            TSingleton<PlayerFightSystem>.GetInstance().Dispose();
            TSingleton<PlayerFightSystem>.Destory();
            TSingleton<HeroFightSystem>.GetInstance().Dispose();
            TSingleton<HeroFightSystem>.Destory();
            TSingleton<UserTagSystem>.GetInstance().Dispose();
            TSingleton<UserTagSystem>.Destory();
            TSingleton<AfreecaMgr>.GetInstance().Dispose();
            TSingleton<AfreecaMgr>.Destory();
            TSingleton<ChipSystem>.GetInstance().Dispose();
            TSingleton<ChipSystem>.Destory();
            TSingleton<StoreSystem>.GetInstance().Dispose();
            TSingleton<StoreSystem>.Destory();
            // Destroys the data managers that InitData and SynInitData obtain, plus several they
            // do not touch, such as AICharactorDataMgr and SkillEffectDataManager. With m_bInit
            // already false, InitData will obtain them again on the next login.
            TSingleton<CharactorAnimationDataMgr>.Destory();
            TSingleton<DynamicCharactorDataMgr>.Destory();
            TSingleton<BoxDataManager>.Destory();
            TSingleton<AICharactorDataMgr>.Destory();
            TSingleton<ActorLevelDataManager>.Destory();
            TSingleton<MapInfoManager>.Destory();
            TSingleton<SkillEffectDataManager>.Destory();
            TSingleton<TriggerTagManager>.Destory();
            TSingleton<EventTriggerDataManager>.Destory();
            TSingleton<DynamicCharEventTriggerProcesserMgr>.Destory();
            TSingleton<ErrorManager>.Destory();
            TSingleton<GameStoreDataManager>.Destory();
            TSingleton<CombatDataRemoteManager>.Destory();
            TSingleton<BattleShopItemDataMgr>.Destory();
            TSingleton<ShopItemCombinationDataMgr>.Destory();
            TSingleton<BattleShopHeroRecommondDataMgr>.Destory();
            TSingleton<BattleShopShowListMgr>.Destory();
            TSingleton<AmuletDataManager>.Destory();
            TSingleton<HeroSkinsDataManager>.Destory();
            TSingleton<PlayerHonorDataManager>.Destory();
            TSingleton<QualityManager>.Destory();
            TSingleton<AbnormalActionManger>.Destory();
            TSingleton<FXController>.Destory();
            TSingleton<BattlePropManager>.Destory();
            TSingleton<BattleShopManager>.Destory();
            TSingleton<PrecacheManager>.Destory();
            TSingleton<AttributeModifierDataMgr>.Destory();
            TSingleton<NoticeDataManager>.Destory();
            TSingleton<CharactorDataStrictMgr>.Destory();
            TSingleton<AttributeShowManager>.Destory();
            TSingleton<SkillDataManager>.Destory();
            TSingleton<WeaponeDataManager>.Destory();
            TSingleton<LodResManager>.Destory();
        }


        /// <summary>
        /// True between a hang-up and the next activation, and used to keep duplicate notifications
        /// from reaching the server.
        /// </summary>
        private bool m_bPause = false;
        /// <summary>
        /// Sends only on a transition. Example: with m_bPause false, a Hangup sets the flag true
        /// and sends byte 0, and a second Hangup returns at the first check. An Active then sets
        /// the flag false and sends byte 1, and another Active returns at the second check.
        /// </summary>
        public void NotifyGameHangup(ClientHangupState type)
        {
            if (m_bPause == true && type == ClientHangupState.ClientHangupState_Hangup)
                return;
            if (m_bPause == false && type == ClientHangupState.ClientHangupState_Active)
                return;
            m_bPause = type == ClientHangupState.ClientHangupState_Hangup;
            // The enum value is cast to byte and passed as the single argument of the hang-up
            // message.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_NOTIFY_CHAR_HANGUP, new object[] { (byte)type });
        }

        /// <summary>
        /// Written once in InitGame from UnityEngine.Screen.sleepTimeout; nothing in this class
        /// writes the value back to the screen.
        /// </summary>
        public int SleepTimeOut { get; set; }

        /// <summary>
        /// The setter writes m_bInit directly, so outside code can force InitData to skip or rerun
        /// without anything having been loaded.
        /// </summary>
        public bool Inited { get { return m_bInit; } set { m_bInit = value; } }
    }
}
