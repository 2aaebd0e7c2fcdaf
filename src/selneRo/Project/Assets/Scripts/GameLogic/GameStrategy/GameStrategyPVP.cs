/*
 * Runs a PVP battle scene from one MonoBehaviour. Awake subscribes handlers to level events and to
 * LevelInfoManager's battle-started and countdown values, and OnDestroy removes the same set. When
 * the server calls OnServerNotifyBattleInit, a coroutine chain waits for the combat UI, preloads
 * resources, then spawns each role while raising m_BattleInitRate from 20 to 100 and reporting
 * progress to the server. Once the countdown reaches zero the battle-started flag turns on. From
 * then on, Update ticks the character, AI, buff, effect, item and scene managers each frame and
 * decrements the battle time once per second. Death events feed team score, kill and death counts,
 * money and energy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using React;
using System.Collections;

using xGameUtility;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using AbMgr;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.GameLogic.ItemUnit;
using selneRo.GameLogic.CharactorTriggerTag;
using selneRo.GameLogic.CharactorEventTrigger;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.LevelBehaviour;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;


using xGameEngine.FX;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameData.Config;
using selneRo.GameLogic.Others.SceneMgr;
using xGameData.Charactor;
using selneRo.GameLogic.Others.Precache;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy
{
    public class GameStrategyPVP : MonoBehaviour
    {
        const int m_iMaxLoadingNum = 8;

        private    float _lastFixUpdateTime;
        private    float coroutineTime;

        float m_LastDehTime = Time.time;
        /// <summary>
        /// Accumulates frame time so Update can decrement the battle time once per whole second.
        /// OnBattleStartNotify resets it to 0, or to -7200 during replay playback.
        /// </summary>
        private float SecTime = 0;
        /// <summary>
        /// Defaults to true. Awake overwrites it from the combat global parameter, and when it is
        /// false Start attaches a GameLevelBehaviour.
        /// </summary>
        bool IsServerLevelVisible = true;
        public string stringToEdit = "输入命令";

        #region BaseUnityCall
        /// <summary>
        /// Each listener added here has a matching removal in OnDestroy. A new registration needs
        /// the same there, or the singleton managers keep holding a delegate to this destroyed
        /// component.
        /// </summary>
        private void Awake()
        {
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DELAY_DEAD, _OnActorDead);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_START, _OnBattleStart);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_END, _OnBattleEnd);
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_PVNCOMBAT_END, _OnPVNBattleEnd);
            LevelInfoManager.GetInstance().m_BattleStarted.AddListener(OnBattleStartNotify);
            LevelInfoManager.GetInstance().m_BattleStartCountDownTime.AddListener(_OnBattleStartCountDownChanged);

            int serverVisible = 1;
            // Because serverVisible is an out parameter, the value read is only used when the
            // lookup returns true; otherwise IsServerLevelVisible keeps its default of true. Only
            // exactly 1 counts as visible, so 0 or 2 both give false.
            if(LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_SERVER_LEVELVISIBLE, out serverVisible))
            {
                IsServerLevelVisible = serverVisible == 1 ? true : false;
            }
        }

        /// <summary>
        /// Runs after Awake, so IsServerLevelVisible already holds the server setting here. The
        /// React level behaviour is always added. A GameLevelBehaviour is also added and registered
        /// as the level's controller, but only when the level is not server-visible.
        /// </summary>
        void Start()
        {
            _InitBehaviour();

            if (!IsServerLevelVisible)
            {
                GameLevelBehaviour levelBehaviourCtrl = this.gameObject.AddComponent<GameLevelBehaviour>();
                if (levelBehaviourCtrl != null)
                {
                    LevelInfoManager.GetInstance().LevelBehaviourController = levelBehaviourCtrl;
                }
            }
        }

        /// <summary>
        /// Nothing ticks until m_BattleStarted turns true, which happens when the start countdown
        /// reaches zero.
        /// </summary>
        void Update()
        {
            if (!LevelInfoManager.GetInstance().m_BattleStarted.Value)
            {
                return;
            }

            //处理录像暂停逻辑
            if (OBRecordSystem.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
            {
                // While replay playback is paused, only the character manager gets its pause
                // update; every other manager and the battle clock stop for that frame.
                if (OBRecordSystem.GetInstance().Paused())
                {
                    DynamicCharactorMgr.GetInstance().UpdateWhenPause(Time.time, Time.deltaTime);
                    return;
                }
            }

            AbnormalManager.GetInstance().Update(Time.deltaTime);

            CharactorTagManager.GetInstance().Update(Time.deltaTime);

            DynamicCharEventTriggerMgr.GetInstance().Update(Time.deltaTime);

            FXController.GetInstance().Update(Time.deltaTime);

            //人机对战中的AI模块
            AICharactorManger.GetInstance().Update(Time.time, Time.deltaTime);

            CharactorBuffActionMgr.GetInstance().Update(Time.deltaTime);

            DynamicCharactorMgr.GetInstance().Update(Time.time, Time.deltaTime);

            // These fixed-style updates are driven from Update with the frame delta rather than
            // from Unity's FixedUpdate, so they run once per rendered frame, after the per-frame
            // updates above.
            AbnormalManager.GetInstance().FixedUpdate(Time.deltaTime);

            AICharactorManger.GetInstance().FixUpdate(Time.time, Time.deltaTime);

            ItemUnitMgr.GetInstance().Update(Time.time, Time.deltaTime, true);

            ItemUnitMgr.GetInstance().FixUpdate(Time.time, Time.deltaTime);

            SceneMgr.GetInstance().Update(Time.time, Time.deltaTime);
            CAssetManager.instance.CustomUpdate();

            // Subtracting 1 instead of resetting keeps the remainder, so the clock does not drift.
            // For example, SecTime 0.98 plus a 0.05 s frame gives 1.03: one second comes off
            // m_BattleTime and 0.03 carries over. A 2.5 s frame decrements once and leaves 1.5,
            // which decrements again next frame.
            SecTime = SecTime + Time.deltaTime;
            if (SecTime >= 1.0f)
            {
                SecTime = SecTime - 1.0f;

                if (LevelInfoManager.GetInstance().m_BattleStarted.Value)
                {
                    LevelInfoManager.GetInstance().m_BattleTime.ValueInt = LevelInfoManager.GetInstance().m_BattleTime.ValueInt - 1;
                }
            }
        }

        void FixedUpdate()
        {
            if (!LevelInfoManager.GetInstance().m_BattleStarted.Value)
            {
                return;
            }

            float dt = Time.time - _lastFixUpdateTime;
            if (dt < 1.0f / 30.0f)
            {
                return;
            }
        }

        /// <summary>
        /// Stops the load coroutines started from OnServerNotifyBattleInit, then unhooks the
        /// listeners Awake added, using the same delegates so each removal matches its
        /// registration.
        /// </summary>
        void OnDestroy()
        {
            StopAllCoroutines();

            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DELAY_DEAD, _OnActorDead);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_START, _OnBattleStart);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_END, _OnBattleEnd);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_PVNCOMBAT_END, _OnPVNBattleEnd);
            LevelInfoManager.GetInstance().m_BattleStarted.RemoveListener(OnBattleStartNotify);
            LevelInfoManager.GetInstance().m_BattleStartCountDownTime.RemoveListener(_OnBattleStartCountDownChanged);
        }

        void OnApplicationPause(bool pause)
        {

        }

        #endregion


        #region SendMessageCalls
        /// <summary>
        /// Used only in non-bundle builds on map modes numbered 7 or higher. It precaches character
        /// resources for ids 47001 through 47013, thirteen in total, since the upper bound is
        /// exclusive.
        /// </summary>
        void SetPreLoadData()
        {
            for (int i = 47001; i < 47014; i++)
            {
                PrecacheManager.GetInstance().PrecachCharResource(i);
            }
        }
        /// <summary>
        /// Queues every resource the battle needs into the given load task. That means one entry
        /// per spawning character, then each resource id the map preload table lists for the
        /// current MapMode, then the common set. The same task is filled from OnInitHeroRes in
        /// bundle builds and from _InitLevelInfo otherwise.
        /// </summary>
        void SetPreLoadData(AbResLoadTask pTask,List<CharactorHelper.CharactorCreateInfo> infos)
        {
            for (int i = 0; i < infos.Count; i++)
            {
                PrecacheHelper.setPreLoadDataHero(pTask, infos[i]);
            }

            List<MapPreResDataMgr.MapPreResData> lstResource = MapPreResDataMgr.GetInstance().GetData(CombatDataRemoteManager.GetInstance().MapMode);
            for (int i = 0; i < lstResource.Count; i++)
            {
                PrecacheHelper.setPreLoadDataHero(pTask, lstResource[i].ResId);
            }

            PrecacheHelper.setPreLoadDataCommon(pTask);
        }
        /// <summary>
        /// Resource loading starts only after the combat UI reports loaded, polled once per frame.
        /// With asset bundles it fills the shared battle preload task and waits for its main list
        /// to finish, logging the elapsed time. Otherwise it only precaches the fixed character
        /// range for map modes 7 and up. In every case it then hands the character list to
        /// _InitLevelInfo as a separate coroutine.
        /// </summary>
        IEnumerator OnInitHeroRes(List<CharactorHelper.CharactorCreateInfo> infos)
        {
            while (!CombatDataRemoteManager.GetInstance().CombatUILoadComplete)
            {
                yield return null;
            }
            if (FS.IS_AB)
            {
                AbResLoadTask pTask = AbResMgr.Instance().m_BattlePreLoadTask;
                SetPreLoadData(pTask,infos);
                float tBegin1 = Time.time;
                pTask.beginPreLoad();
                while (!pTask._mainFinished)
                {
                    yield return null;
                }
                DevDebug.Log("pvp load all ab use time:" + (Time.time - tBegin1));
            }
            else if ((int)CombatDataRemoteManager.GetInstance().MapMode >= 7)
            {
                SetPreLoadData();
            }

            StartCoroutine(_InitLevelInfo(infos));
        }
        /// <summary>
        /// Entry point for the server's battle-init message. The character list passes through both
        /// coroutines to the spawning step in _InitLevelInfo.
        /// </summary>
        public void OnServerNotifyBattleInit(List<CharactorHelper.CharactorCreateInfo> infos)
        {
            StartCoroutine(OnInitHeroRes(infos));
        }

        /// <summary>
        /// Handles both immediate and delayed deaths. The event is dropped when the victim is
        /// invalid or has the MAX role type, the args are not DeadEventArgs, or the attacker or its
        /// owner cannot be found.
        /// </summary>
        private void _OnActorDead(System.Object sender, System.EventArgs param)
        {
            DynamicCharactor dead = sender as DynamicCharactor;
            if(!CharactorHelper.IsValid(dead))
            {
                return;
            }
            if(dead.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MAX)
            {
                return;
            }
            DeadEventArgs deadinfo = param as DeadEventArgs;
            if (deadinfo == null)
            {
                DevDebug.LogError("ActorDead event failed param error!");
                return;
            }

            TeamStatics teamstatics;
            bool deadCounted = false;
            DynamicCharactor attackActor = DynamicCharactorMgr.GetInstance().FindCharactor(deadinfo.iAttackActorID);
            if (attackActor == null)
            {
                return;
            }
            DynamicCharactor attackActorOwner = DynamicCharactorMgr.GetInstance().FindCharactor(attackActor.OwnerID);
            if (attackActor == null || attackActorOwner == null)
            {
                return;
            }

            // A victim that is the attacker's owner earns its killer nothing and is not counted as
            // dead here.
            if (dead.InstanceID == attackActorOwner.InstanceID)
            {
                return;
            }

            if (LevelInfoManager.GetInstance().GetTeamStatics(deadinfo.iAttackerTeam, out teamstatics) && teamstatics != null)
            {
                // Score is added before the self-kill check, so an actor that killed itself still
                // adds its DeadScore to iAttackerTeam. It then returns before money, kill counts,
                // player statistics and energy.
                teamstatics.m_Srore.Value = teamstatics.m_Srore.Value + dead.CombateData.DeadScore;
                if (deadinfo.iDeadActorID == deadinfo.iAttackActorID)
                {
                    return;
                }
                _AddMoneyDead(attackActorOwner, attackActor, dead, deadinfo);
                // _AddKillNum also bumps the victim team's dead count, so the block below skips
                // it when this branch runs.
                _AddKillNum(teamstatics, dead, deadinfo.eAttackerType);
                deadCounted = true;
            }

            // Reached only when the team lookup failed or the victim differs from the attacker.
            // The statistics are credited to the attacker's owner, not the attacking actor.
            LevelInfoManager.GetInstance().UpdatePlayerStatistics(attackActorOwner, dead);

            // Energy goes to the attacking actor itself, by id, which can differ from the owner
            // credited above.
            _AddXpDead(dead, deadinfo.iAttackActorID);

            // If the attacker's team had no statistics entry, the death still counts for the
            // victim's team here, so each event counts one death at most.
            if (!deadCounted && LevelInfoManager.GetInstance().GetTeamStatics(dead.TeamID, out teamstatics))
            {
                teamstatics.m_DeadRoles[dead.staticData.RoleType].Value += 1;
            }
        }
        /// <summary>
        /// The reward is the event's iMoney. With zero or less, nothing is credited, shown or
        /// raised. A positive amount goes into BattleMoney only when the owner is a hero. A money
        /// effect plays on the victim only when the attacker is visible.
        /// </summary>
        private void _AddMoneyDead(DynamicCharactor attackActorOwner, DynamicCharactor attackActor, DynamicCharactor defencer, DeadEventArgs info)
        {
            if (!CharactorHelper.IsValid(attackActorOwner) || !CharactorHelper.IsValid(attackActor) || !CharactorHelper.IsValid(defencer) || info == null)
            {
                return;
            }

            // Filled with the victim's id as the source and the server-sent money as the amount.
            AddMoneyEvent addmoneyevent = TEventArgs<AddMoneyEvent>.AutoCreate();
            addmoneyevent.Add_source = info.iDeadActorID;
            addmoneyevent.Add_num = info.iMoney;

            if (addmoneyevent.Add_num > 0)
            {
                if (attackActorOwner.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO)
                {
                    PlayerStatics playerstatics = LevelInfoManager.GetInstance().GetPlayerStatics(attackActorOwner.InstanceID);
                    playerstatics.BattleMoney.Value += addmoneyevent.Add_num;
                }

                if (attackActor.CVisible)
                {
                    FXParam param = TPoolClass<FXParam>.AutoCreate();
                    param.targetTrans = defencer.transform;
                    param.audioSource = attackActor.audio;
                    param.iScale = ((CharactorData)(defencer.staticData)).EffectScale;

                    param.iQuality = (int)QualityManager.GetInstance().QualitySetter;
                    param.onAttachToParent = defencer.GetAttachSfxHandler();
                    param.TargetType = (int)defencer.staticData.RoleType;
                    //定点金钱飘字——加队伍ID区分位置
                    param.teamId = attackActor.TeamID;
                    param.skinId = attackActor.SkinID;
                    param.IsMian = (LevelInfoManager.GetInstance().GetMainHeroMasterID() == defencer.OwnerID);
                    float finaldelt = 1;
                    // The floating money effect is skipped for victims on the local player's team.
                    if (defencer.TeamID != LevelInfoManager.GetInstance().PlayerTeamID)
                    {
                        FXController.GetInstance().PlayEffect((int)EngineConstantV2.FX_MONEY, param, out finaldelt);
                    }
                }

                //没有表演者可以加钱的
                if (LevelInfoManager.GetInstance().m_bObserverMode)
                {
                    // In observer mode the earn-money event uses the killer's owner as sender, and
                    // only for a hero whose renderer is enabled. In normal play it is raised for
                    // every positive reward with the victim as sender.
                    if (attackActorOwner.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO && attackActorOwner.mEnableRenderer.Value == true)
                    {
                        LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_EARN_MONEY_FROM_ENEMY, attackActorOwner, addmoneyevent);
                    }
                }
                else
                {
                    LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_EARN_MONEY_FROM_ENEMY, defencer, addmoneyevent);
                }
            }
        }
        /// <summary>
        /// Increments the attacker team's kill count for the victim's role type. For plain damage
        /// attacks it also counts a team hero kill, plus a soldier kill for SOLDIER or BOSS
        /// victims. It then reassigns teamStatics to the victim's team to add one death; the
        /// caller's reference is unaffected because the parameter is passed by value.
        /// </summary>
        private void _AddKillNum(TeamStatics teamStatics, DynamicCharactor defencer, int attacktype)
        {
            if (!CharactorHelper.IsValid(defencer) || teamStatics == null)
            {
                return;
            }

            teamStatics.m_KillRoles[defencer.staticData.RoleType].Value += 1;
            if (attacktype == (int)LogicDefine.ATTCKTYPE.ATTCKTYPE_DAMAGE)
            {
                teamStatics.m_TeamHeroKillRoles[defencer.staticData.RoleType].Value += 1;
                if (defencer.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.SOLDIER || defencer.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.BOSS)
                {
                    teamStatics.m_TeamHeroKillSoidler.Value += 1;
                }
            }

            if (LevelInfoManager.GetInstance().GetTeamStatics(defencer.TeamID, out teamStatics))
            {
                teamStatics.m_DeadRoles[defencer.staticData.RoleType].Value += 1;
            }
        }

        /// <summary>
        /// Requires a valid attacker and victim. The experience in info.iExp then goes to the actor
        /// found under the main hero's master id, whichever actor made the kill, through a delegate
        /// that adds it to the current value.
        /// </summary>
        private void _AddExpDead(DynamicCharactor attackactor, DynamicCharactor defenceractor, int attackteamid, DeadEventArgs info)
        {
            if (!CharactorHelper.IsValid(attackactor) || !CharactorHelper.IsValid(defenceractor))
            {
                return;
            }
            int MainHeroId = LevelInfoManager.GetInstance().GetMainHeroMasterID();
            //因为服务器只是主英雄加经验，所以只需要给主角加了。
            DynamicCharactor dynamicmainhero = DynamicCharactorMgr.GetInstance().FindCharactor(MainHeroId);
            if (dynamicmainhero != null)
            {
                dynamicmainhero.DynamicData.ModifyCurrentValue((int)eATTRIBUTE.eATTR_CUREXP, delegate(int iCurrent){return iCurrent + info.iExp;});
            }
        }
        /// <summary>
        /// Adds the victim's DeadEnergy to the eATTR_ENERGY value of the actor found by attackid. A
        /// null victim or an unknown attacker id changes nothing.
        /// </summary>
        private void _AddXpDead(DynamicCharactor actor, int attackid)
        {
            if (actor == null)
            {
                return;
            }

            DynamicCharactor dynamicmainhero = DynamicCharactorMgr.GetInstance().FindCharactor(attackid);
            if (dynamicmainhero != null)
            {
                dynamicmainhero.DynamicData.ModifyCurrentValue((int)eATTRIBUTE.eATTR_ENERGY, delegate(int iCurrent) { return iCurrent + actor.CombateData.DeadEnergy; });
            }
        }

        /// <summary>
        /// Sets ClientAttributeModifyRate to 100 on every peer except the host of a near-field
        /// connection, which keeps its existing rate. Every peer then switches to Smooth net
        /// simulation and turns ClientReverseZ off.
        /// </summary>
        private void _OnBattleStart(System.Object sender, System.EventArgs e)
        {
            if (NearFieldManager.GetInstance().IsConnected())
            {
                if (!NearFieldManager.GetInstance().IsServer())
                {
                    GameConfigMgr.GetInstance().ClientAttributeModifyRate = 100;
                }
            }
            else
            {
                GameConfigMgr.GetInstance().ClientAttributeModifyRate = 100;
            }

            GameConfigMgr.GetInstance().NetSimulateType = SystemConfigData.NetSimulateType.Smooth;
            GameConfigMgr.GetInstance().ClientReverseZ = false;
        }
        /// <summary>
        /// Called on every countdown change. Only reaching 0 flips m_BattleStarted, which
        /// OnBattleStartNotify observes and which lets Update start ticking.
        /// </summary>
        private void _OnBattleStartCountDownChanged(int cur,int last)
        {
            if(cur == 0)
            {
                LevelInfoManager.GetInstance().m_BattleStarted.Value = true;
            }
        }
        /// <summary>
        /// Converts BattleTimer from the start timestamp into the elapsed duration; for example, a
        /// start at 30 s and an end at 930 s gives 900. The near-field host reports the winning
        /// team with PVM_WINCOMBAT and leaves m_BattleStarted set. Other peers stop the battle
        /// locally.
        /// </summary>
        private void _OnBattleEnd(System.Object sender, System.EventArgs e)
        {
            LevelInfoManager.GetInstance().BattleTimer = Time.time - LevelInfoManager.GetInstance().BattleTimer;

            if (NearFieldManager.GetInstance().IsServer())
            {
                NetManager.GetInstance().SendToServerCombatProtcol((short)EngineConstantV2.PVM_WINCOMBAT, new object[1] {
               LevelInfoManager.GetInstance().WinTeam.Value
            }, LevelInfoManager.GetInstance().PlayerTeamID, 1);
            }
            else
            {
                LevelInfoManager.GetInstance().m_BattleStarted.Value = false;
            }
        }


        /// <summary>
        /// Expects the args to be PvnCombatEndArgs. It records the winning team and clears
        /// m_BattleStarted, which halts Update's ticking.
        /// </summary>
        private void _OnPVNBattleEnd(System.Object sender, System.EventArgs e)
        {
            PvnCombatEndArgs pvnCombatEndArg = e as PvnCombatEndArgs;
            LevelInfoManager.GetInstance().WinTeam.Value = pvnCombatEndArg.winTeam;
            LevelInfoManager.GetInstance().m_BattleStarted.Value = false;
        }

        //开始计时以及镜头跳转开始位置
        public void OnBattleStartNotify(bool iCur, bool iLast)
        {
            // Only the false-to-true change matters; the notification when a battle ends is
            // ignored.
            if (!iCur) return;

            // BattleTimer holds the start timestamp until _OnBattleEnd turns it into a duration.
            LevelInfoManager.GetInstance().BattleTimer = Time.time;

            if (OBRecordSystem.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
            {
                // In replay playback SecTime starts 7200 s in debt, so Update does not decrement
                // m_BattleTime before 7201 seconds of unpaused play.
                SecTime = -7200.0f;
            }
            else
            {
                SecTime = 0;
            }

            // Raises the camera focus event with the main hero as sender.
            DynamicCharactor tDC = DynamicCharactorMgr.GetInstance().FindCharactor(LevelInfoManager.GetInstance().GetMainHeroID());
            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_FOCUS_ACTOR, tDC, null);
        }

        /// <summary>
        /// Coroutine form of the one-second battle clock. It waits frame by frame for the battle to
        /// start, then decrements m_BattleTime every second until stopped, for example by
        /// StopAllCoroutines in OnDestroy.
        /// </summary>
        protected IEnumerator _BattleTimeChange()
        {
            while (!LevelInfoManager.GetInstance().m_BattleStarted.Value)
            {
                yield return new WaitForEndOfFrame();
            }
            while (true)
            {
                yield return new WaitForSeconds(1);

                LevelInfoManager.GetInstance().m_BattleTime.ValueInt = LevelInfoManager.GetInstance().m_BattleTime.ValueInt - 1;
            }
        }

        /// <summary>
        /// Leaves the battle: sets the loading target to the hall scene and hall view, switches to
        /// the loading-level state, and asks the remote manager to reconnect.
        /// </summary>
        private void PvpPaused()
        {
            LoadingLevelConfig.loadingLevel = "GameHallScene";
            LoadingLevelConfig.to_view = GameState.GameState_Hall;
            GameStateMgr.GetInstance().ChangeState(GameState.GameState_LoadingLevel);
            RemoteManager.GetInstance().ReConnectServer();
        }
        #endregion

        #region flow-ctrl
        /// <summary>
        /// Chooses the level's React behaviour by role: the near-field host loads levelBehaviourPVN
        /// and every other peer loads levelBehaviourPVP. A Reactor on this object runs it as a
        /// behaviour with tick duration 0, and ReactLevelBehaviour is added alongside.
        /// </summary>
        private void _InitBehaviour()
        {
            string strLevelBehaviourID = "levelBehaviourPVP";
            if (NearFieldManager.GetInstance().IsServer())
            {
                strLevelBehaviourID = "levelBehaviourPVN";
            }

            //加载关卡入口
            string reactableName = string.Format("level/{0}", strLevelBehaviourID);
            Reactable tLevelReactable = ReactableLib.GetInstance().GetObject(reactableName);
            Reactor tReactor = this.gameObject.AddComponent<Reactor>();
            tReactor.type = Reactor.ReactorType.Reactor_Behaviour;
            tReactor.reactable = tLevelReactable;
            tReactor.tickDuration = 0f;
            this.gameObject.AddComponent<ReactLevelBehaviour>();
        }

        /// <summary>
        /// True once more than 80 ms of real time have passed since coroutineTime, which the load
        /// loops reset after each yield, so loading is split into slices of about 80 ms.
        /// coroutineTime starts at 0, so the first check yields at once.
        /// </summary>
        private bool     ShouldYieldReturn()
        {
            return Time.realtimeSinceStartup - coroutineTime > 0.08f;
        }
        /// <summary>
        /// Loads in two phases mapped onto m_BattleInitRate: precaching fills 20 to 80 and spawning
        /// fills 80 to 100. After the precaching phase it unloads unused assets and waits 0.25 s.
        /// At the end it either marks a replay loaded or reports completion to the server, then
        /// drops cached assets and bundles and collects garbage.
        /// </summary>
        private IEnumerator _InitLevelInfo(List<CharactorHelper.CharactorCreateInfo> listInfos)
        {
            float tBegin = Time.realtimeSinceStartup;
            int start = 20;
            int range = 60;
            int count = 0;
            int gc_count = 0;
            // In bundle builds OnInitHeroRes already preloaded through the task, so this
            // precaching into GameObjectCacheMgr runs only in non-bundle builds.
            if (!FS.IS_AB)
            {
                AbResLoadTask pTask = AbResMgr.Instance().m_BattlePreLoadTask;
                SetPreLoadData(pTask, listInfos);
                count = pTask.m_MainList.Count();
                for (int i = 0; i < count; ++i)
                {
                    AbCacheInfo ci = pTask.m_MainList.Get(i);
                    GameObjectCacheMgr.GetInstance().PreCacheObject(ci.resName);
                    // Maps item i into 20..79. For example, with 120 items, item 60 gives 20 +
                    // 3600/120 = 50. With zero items the loop never runs, so there is no division
                    // by zero.
                    LevelInfoManager.GetInstance().m_BattleInitRate.Value = start + (int)((float)(i * range) / count);

                    // Progress goes to the server only when a time slice ends, not for every item,
                    // followed by a one-frame yield.
                    if (ShouldYieldReturn())
                    {
                        NetManager.GetInstance().SendToServerCombatProtcol((short)EngineConstantV2.PVM_LOADPROGRESS, new object[3] { LevelInfoManager.GetInstance().PlayerTeamID, LevelInfoManager.GetInstance().m_BattleInitRate.Value, UserData.GetInstance().charId }, LevelInfoManager.GetInstance().PlayerTeamID, 1);
                        yield return null;
                        coroutineTime = Time.realtimeSinceStartup;
                    }
                    // Every 120th item (i = 119, 239, ...) forces a garbage collection and yields
                    // a frame. The collected counts are summed only for the log.
                    if ((i % 120) == 119)
                    {
                        gc_count += FS.GC_Collect();
                        yield return null;
                    }
                }
                pTask.m_MainList.Clear();
            }
            FS.UnloadUnusedAssets();
            yield return new WaitForSeconds(0.25f);

            float tEnd1 = Time.realtimeSinceStartup;
            float dt = tEnd1 - tBegin;
            DevDebug.LogError("_InitLevelInfo: PreLoadData dt=" + dt + ";count=" + count + ";gc_count=" + gc_count);

            // Second phase: progress is set to 80 before the first role and runs up toward 100.
            start += range;
            range = 20;
            LevelInfoManager.GetInstance().m_BattleInitRate.Value = start;

            count = listInfos.Count;
            gc_count = 0;
            // Hero level data is cleared here, and the loop reloads it for each hero in the list.
            ActorLevelDataManager.GetInstance().RemoveHeroData();
            for (int i = 0; i < count; i++)
            {
                xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData staticData = DynamicCharactorDataMgr.GetInstance().GetData(listInfos[i].mRoleId);
                // A role id without static data is logged and not spawned, but it still advances
                // the progress and its report.
                if (staticData == null)
                {
                    DevDebug.LogError(string.Format("fail to find static data {0}", listInfos[i].mRoleId));
                }
                else
                {
                    if (staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO)
                    {
                        ActorLevelDataManager.GetInstance().LoadHerolLevel(listInfos[i].mRoleId, false);
                    }

                    CharactorHelper.OnServerNotifySpawnRole(listInfos[i].mActorId, listInfos[i].mRoleId, listInfos[i].mRespawnID, listInfos[i].mSpawnId, listInfos[i].mTeamId, listInfos[i].mDepotRoleID);
                }
                // For example, with 10 roles, role 5 gives 80 + 100/10 = 90. Unlike the first
                // phase, progress is reported after every role.
                LevelInfoManager.GetInstance().m_BattleInitRate.Value = start + (int)((float)(i * range) / count);
                NetManager.GetInstance().SendToServerCombatProtcol((short)EngineConstantV2.PVM_LOADPROGRESS, new object[3] { LevelInfoManager.GetInstance().PlayerTeamID, LevelInfoManager.GetInstance().m_BattleInitRate.Value, UserData.GetInstance().charId }, LevelInfoManager.GetInstance().PlayerTeamID, 1);

                if (ShouldYieldReturn())
                {
                    yield return null;
                    coroutineTime = Time.realtimeSinceStartup;
                }
                // Every 20th role forces a garbage collection and an extra frame yield.
                if ((i % 20) == 19)
                {
                    gc_count += FS.GC_Collect();
                    yield return null;
                }
            }

            float tEnd2 = Time.realtimeSinceStartup;
            dt = tEnd2 - tEnd1;
            DevDebug.LogError("_InitLevelInfo: OnServerNotifySpawnRole dt=" + dt + ";count=" + count + ";gc_count=" + gc_count);

            LevelInfoManager.GetInstance().m_BattleInitRate.Value = 100;

            // In replay playback nothing is sent to the server. The load is marked complete with
            // 7200 s of battle time only if BServerStart is already set. Live play sends a final
            // 100% progress and then PVM_LOADCOMBAT.
            if (OBRecordSystem.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
            {
                if (LevelInfoManager.GetInstance().BServerStart)
                {
                    LevelInfoManager.GetInstance().m_AllLoaded.Value = true;
                    LevelInfoManager.GetInstance().m_BattleTime.ValueInt = 7200;
                }
            }
            else
            {
                NetManager.GetInstance().SendToServerCombatProtcol((short)EngineConstantV2.PVM_LOADPROGRESS, new object[3] { LevelInfoManager.GetInstance().PlayerTeamID, LevelInfoManager.GetInstance().m_BattleInitRate.Value, UserData.GetInstance().charId }, LevelInfoManager.GetInstance().PlayerTeamID, 1);
                NetManager.GetInstance().SendToServerCombatProtcol((short)EngineConstantV2.PVM_LOADCOMBAT, null, LevelInfoManager.GetInstance().PlayerTeamID, 1);
            }

            // Cached assets and loaded bundles are released once spawning is done, followed by an
            // unused-asset unload, a 0.25 s wait and a final collection.
            CAssetManager.instance.RemoveAllCachedAssets();
            CAssetManager.instance.UnloadAssetBundles(false);
            FS.UnloadUnusedAssets();
            yield return new WaitForSeconds(0.25f);
            FS.GC_Collect();
            // Yields one more frame before the coroutine ends.
            yield return 1;
        }

        /// <summary>
        /// Stops every Animation component on this object and its children. GetComponentsInChildren
        /// without arguments leaves out inactive objects.
        /// </summary>
        void StopAllAnimation()
        {
            Animation[] animations = GetComponentsInChildren<Animation>();
            foreach (Animation animation in animations) 
            {
                animation.Stop();
            }
        }
        #endregion
    }
}
