/*
 * Runs one PVE battle as a Unity component. Awake subscribes to level events and to team-statistic
 * counters, and reads the reward and victory settings. Update and FixedUpdate tick the combat
 * managers only while the battle-started flag is set. Each actor death passes through _OnActorDead
 * into score, money, kill-count, experience and energy updates. A base death, a kill threshold
 * being reached, the countdown going below zero or a quit request each build a CombatEndArgs and
 * raise ELE_COMBAT_END, and _OnBattleEnd then reports the result to the server and stops
 * behaviours. m_tempList and m_GoldBound are shared by the reward helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using React;
using selneRo.GameLogic.CharactorEventTrigger;
using selneRo.GameLogic.CharactorTriggerTag;
using selneRo.GameLogic.ItemUnit;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.LevelBehaviour;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameData.Charactor;
using xGameData.Config;
using xGameEngine.Charactor;
using xGameEngine.FX;
using xGameUtility;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using NetSimulateType = xGameData.Config.SystemConfigData.NetSimulateType;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy
{
    public class GameStrategyPVE : MonoBehaviour
    {
        /// <summary>
        /// Scratch list used only by StopAllBehaviour; it is cleared before each fill.
        /// </summary>
        private System.Collections.Generic.List<DynamicCharactor> targeList = new System.Collections.Generic.List<DynamicCharactor>();

        /// <summary>
        /// Holds whichever Reactor array StopAllBehaviour fetched last; it is reassigned for this
        /// object and then for every target in turn.
        /// </summary>
        private Reactor[] reactors;

        public GameStrategyPVE()
            : base()
        {
        }

        /// <summary>
        /// Returns the component registered in Awake, or null before Awake runs or after OnDestroy
        /// has cleared it.
        /// </summary>
        public static GameStrategyPVE GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Registers every listener and loads the tuning values, with a fallback default for each
        /// lookup that fails. These steps must happen before the battle-start event arrives.
        /// </summary>
        private void Awake()
        {
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, new System.EventHandler<System.EventArgs>(this._OnActorDead));
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, new System.EventHandler<System.EventArgs>(_OnDamage));

            // The player team ID must be set here, before the GetTeamStatics lookup below uses it
            // to find the player's statistics.
            LevelInfoManager.GetInstance().PlayerTeamID = 1;
            LevelInfoManager.GetInstance().m_BattleTime.AddListener(_OnGameTimeChanged);
            int iNum = 50;
            // The out argument overwrites the initial 50. When the lookup fails, Money_percents
            // keeps its field default of 0. A value of 50 gives 0.5, meaning half of the dead
            // actor's money.
            if (LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUZ_PARAM_ADD_MONEY_PERCENT, out iNum))
            {
                Money_percents = iNum / 100.0f;
            }

            // A missing gold-stage parameter falls back to a radius of 15 world units for sharing
            // money and experience.
            if (!LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_GOLD_STAGE, out m_GoldBound))
            {
                m_GoldBound = 15;
            }
            if (!LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_VICTORY_KILLHERONUM, out BattleVivtoryKillHeroNum))
            {
                BattleVivtoryKillHeroNum = 6;
            }
            if (!LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_VICTORY_KILLSOLIDERNUM, out BattleVivtoryKillSoliderNum))
            {
                BattleVivtoryKillSoliderNum = 50;
            }
            // Watches the player team's commander-kill counter and its hero-kills-soldier counter.
            // Each change is checked against the victory thresholds in _KillHero and _KillSolider.
            if (LevelInfoManager.GetInstance().GetTeamStatics(LevelInfoManager.GetInstance().PlayerTeamID, out BattleVivtory) && (null != BattleVivtory))
            {
                BattleVivtory.m_KillRoles[EACTORROLETYPE.EACTORROLETYPE_COMMANDER].AddListener(this._KillHero);
                BattleVivtory.m_TeamHeroKillSoidler.AddListener(this._KillSolider);
            }

            // The same two counters on the enemy team feed the mirrored checks, which award the
            // win to the enemy team.
            if (LevelInfoManager.GetInstance().GetTeamStatics(LevelInfoManager.GetInstance().EnmyTeamID, out BattleVivtoryEnemy) && (null != BattleVivtoryEnemy))
            {
                BattleVivtoryEnemy.m_KillRoles[EACTORROLETYPE.EACTORROLETYPE_COMMANDER].AddListener(this._EnemyKillHero);
                BattleVivtoryEnemy.m_TeamHeroKillSoidler.AddListener(this._EnemyKillSolider);
            }

            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_START, new System.EventHandler<System.EventArgs>(this._OnBattleStart));
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_COMBAT_END, new System.EventHandler<System.EventArgs>(this._OnBattleEnd));


            // The static instance is published only after all subscriptions and settings are in
            // place.
            _instance = this;
        }

        /// <summary>
        /// The level Reactor must be built from m_LevelReact before GameLevelBehaviour is added and
        /// handed to LevelInfoManager. SetLevelReact therefore has to be called before Start.
        /// </summary>
        void Start()
        {
            _InitBehaviour();
            var levelBehaviour = this.gameObject.AddComponent<GameLevelBehaviour>();
            if (null != levelBehaviour)
            {
                LevelInfoManager.GetInstance().LevelBehaviourController = levelBehaviour;
            }
        }

        private void Update()
        {
            // Nothing ticks until _OnBattleStart sets the flag, and nothing ticks after a battle
            // end clears it.
            if (LevelInfoManager.GetInstance().m_BattleStarted.Value == false)
                return;
            // A paused tutorial freezes every per-frame manager, while FixedUpdate keeps running.
            if (LevelInfoManager.GetInstance().PauseTeachGame) //引导暂停
            {
                return;
            }
            // Managers tick in a fixed order each frame: abnormal states, tags, event triggers,
            // effects, AI, buff actions, actors, items, and then the scene.
            AbnormalManager.GetInstance().Update(Time.deltaTime);
            CharactorTagManager.GetInstance().Update(Time.deltaTime);

            DynamicCharEventTriggerMgr.GetInstance().Update(Time.deltaTime);

            FXController.GetInstance().Update(Time.deltaTime);

            AICharactorManger.GetInstance().Update(Time.time, Time.deltaTime);

            CharactorBuffActionMgr.GetInstance().Update(Time.deltaTime);

            DynamicCharactorMgr.GetInstance().Update(Time.time, Time.deltaTime);

            ItemUnitMgr.GetInstance().Update(Time.time, Time.deltaTime, false);

            selneRo.GameLogic.Others.SceneMgr.SceneMgr.GetInstance().Update(Time.time, Time.deltaTime);
        }

        /// <summary>
        /// Only the battle-started flag gates the physics-rate updates; the tutorial pause does not
        /// stop them.
        /// </summary>
        private void FixedUpdate()
        {
            if (LevelInfoManager.GetInstance().m_BattleStarted.Value == false)
                return;

            AbnormalManager.GetInstance().FixedUpdate(Time.deltaTime);

            AICharactorManger.GetInstance().FixUpdate(Time.time, Time.deltaTime);
        }

        /// <summary>
        /// New delegates built over the same method and target compare equal to the ones added in
        /// Awake, so these calls name the same handlers that were registered there.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, new System.EventHandler<System.EventArgs>(_OnDamage));
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, new System.EventHandler<System.EventArgs>(this._OnActorDead));
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_START, new System.EventHandler<System.EventArgs>(this._OnBattleStart));
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_COMBAT_END, new System.EventHandler<System.EventArgs>(this._OnBattleEnd));
            LevelInfoManager.GetInstance().m_BattleTime.RemoveListener(_OnGameTimeChanged);
            _instance = null;
        }
        #region imp map game logic
        /// <summary>
        /// Ends the battle as a loss for the player. It does nothing if the battle has not started
        /// or the combat model is PVP. The started flag is cleared first so Update and FixedUpdate
        /// stop at once.
        /// </summary>
        public void RequestQuitCombat()
        {
            if (LevelInfoManager.GetInstance().m_BattleStarted.Value == false)
                return;

            if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP)
            {
                return;
            }

            LevelInfoManager.GetInstance().m_BattleStarted.Value = false;

            TeamStatics teamStatics;
            if (!LevelInfoManager.GetInstance().GetTeamStatics(LevelInfoManager.GetInstance().PlayerTeamID, out teamStatics))
            {
                DevDebug.LogError(string.Format("Find team{0} static failed!", 1));
                return;
            }
            // Counts minutes since combat start plus one. For example, 90 seconds gives (int)1.5 +
            // 1 = 2.
            int CombatUse = (int)((Time.time - CombatDataRemoteManager.GetInstance().combatStarteTime) / 60.0f) + 1;
            int kill_num = teamStatics.m_KillRoles[EACTORROLETYPE.EACTORROLETYPE_COMMANDER].Value;
            int dead_num = teamStatics.m_DeadRoles[EACTORROLETYPE.EACTORROLETYPE_COMMANDER].Value;

            // The enemy team is recorded as winner before the end event is raised, so _OnBattleEnd
            // reads the enemy as the winning team.
            LevelInfoManager.GetInstance().WinTeam.Value = LevelInfoManager.GetInstance().EnmyTeamID;

            CombatEndArgs eventargs = TEventArgs<CombatEndArgs>.AutoCreate();
            eventargs.WinTeam = LevelInfoManager.GetInstance().EnmyTeamID;
            eventargs.Reason = BattleEndReason.BattleEnd_OffLine;
            eventargs.KillNum = 0;

            // The end event reaches _OnBattleEnd through the Awake subscription, with Reason set
            // to offline and KillNum set to 0.
            selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_END, null, eventargs);

            if (RemoteManager.GetInstance().OffLine)
            {
                // 填充战报
                // 当前关卡
                int CombatLevel = CombatDataRemoteManager.GetInstance().combatId;
                // In offline mode the current report is replaced by the stored report for this
                // combat ID. Keys 1001 to 1004 and 1007 are then set to 0 before the report event
                // is raised.
                LevelInfoManager.GetInstance().CurrentCombatReporterData = CombatReporterDataManager.GetInstance().GetCombatReporterData(CombatLevel);

                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(1001, (currentValue) =>
                {
                    return 0;
                });

                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(1002, (currentValue) =>
                {
                    return 0;
                });

                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(1003, (currentValue) =>
                {
                    return 0;
                });

                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(1004, (currentValue) =>
                {
                    return 0;
                });


                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(1007, (currentValue) =>
                {
                    return 0;
                });



                // 发战报给服务器
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_SERVER_NOTIFY_COMBAT_REPORTER, null, eventargs);
            }
        }


        /// <summary>
        /// Handles a death in these steps. It ignores senders that are not DynamicCharactor, dummy
        /// roles and events without DeadEventArgs. It requires both the attacker and the attacker's
        /// owner to still exist. It then adds score and grants rewards.
        /// </summary>
        private void _OnActorDead(object sender, System.EventArgs param)
        {
            DynamicCharactor dcCurActor = sender as DynamicCharactor;
            if (dcCurActor == null)
                return;

            if (dcCurActor.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_DUMMY)//透明Npc死亡不计算
                return;
            
            selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DeadEventArgs evArg = param as selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DeadEventArgs;
            if (null == evArg)
            {
                DevDebug.LogError("ActorDead event failed param error!");
                return;
            }

            // 英雄攻击杀死英雄获得经济
            TeamStatics teamStatics;

            var attackActor = DynamicCharactorMgr.GetInstance().FindCharactor(evArg.iAttackActorID);
            if (attackActor == null)
            {
                return;
            }

            var attackActorOwner = DynamicCharactorMgr.GetInstance().FindCharactor(attackActor.OwnerID);
            if (attackActorOwner == null)
            {
                return;
            }
            
            // Team membership is judged by the owner's team, so a kill by an owned unit counts as
            // a kill for its owner's side. Deaths inside a team are ignored entirely.
            if (dcCurActor.TeamID == attackActorOwner.TeamID)
            {
                return;
            }

            // If no statistics exist for the attacker team, score, money, kill counts and
            // experience are all skipped. Player statistics, energy and the base check below still
            // run.
            if (LevelInfoManager.GetInstance().GetTeamStatics(evArg.iAttackerTeam, out teamStatics))
            {
                if (null == dcCurActor.CombateData)
                {
                    return;
                }

                // Score is added before the self-kill check below, so even a kill of the attacker
                // itself or of its owner raises the team score.
                teamStatics.m_Srore.Value += dcCurActor.CombateData.DeadScore;

                // A kill of the attacker itself or of its own owner returns from the whole method.
                // Rewards, statistics, energy and the base-death check are all skipped for it.
                if (evArg.iDeadActorID == evArg.iAttackActorID || attackActor.OwnerID == evArg.iDeadActorID)
                {
                    return;
                }
                
                _AddMoneyDead(attackActorOwner, attackActor, dcCurActor, evArg);

                _AddKillNum(teamStatics, dcCurActor, evArg.eAttackerType);

                _AddExpDead(attackActor, dcCurActor, evArg.iAttackerTeam);
            }

            LevelInfoManager.GetInstance().UpdatePlayerStatistics(attackActorOwner, dcCurActor);

            // Energy goes to the unit that landed the kill (iAttackActorID), not to its owner.
            _AddXpDead(dcCurActor, evArg.iAttackActorID);

            if (dcCurActor.CombateData.DropID > 0)
            {
                float fValue = UnityEngine.Random.Range(0.0f, 1.0f);

                if (fValue <= (dcCurActor.CombateData.DropPercent / 100.0f))
                {

                }
            }

            // 死亡的是否基地
            if (dcCurActor.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_BASE)
            {
                selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CombatEndArgs combatEndArgs = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CombatEndArgs.AutoCreate();
                combatEndArgs.WinTeam = evArg.iAttackerTeam;
                combatEndArgs.Reason = BattleEndReason.BattleEnd_Base_Dead;
                combatEndArgs.KillNum = 0;

                _OnBaseDead(combatEndArgs);
            }
        }

        /// <summary>
        /// Shares the dead actor's money among commanders of the attacking team. A commander with
        /// the same owner as the attacker gets the full DeadMoney. Every other qualifying commander
        /// gets Money_percents of it. Afterwards the method updates the player's report and raises
        /// the earn-money event.
        /// </summary>
        private void _AddMoneyDead(DynamicCharactor attackActorOwner, DynamicCharactor attackActor, DynamicCharactor defencer, DeadEventArgs info)
        {
            if (!attackActorOwner.IsValid() || !attackActor.IsValid() || !defencer.IsValid() || (null == info))
            {
                return;
            }

            // The method does nothing when the owner killed itself or killed a unit it owns.
            if (attackActorOwner == defencer || (attackActorOwner.InstanceID == defencer.OwnerID))
            {
                return;
            }

            bool curKillPlayer = false;
            int iAddMoney;

            // Only the success of this lookup matters here. When the owner has no value under
            // 2541, no commander is paid and curKillPlayer stays false, so no effect or earn event
            // follows later.
            if (null != attackActorOwner && attackActorOwner.DynamicData.GetValue(2541, out iAddMoney))
            {
                m_tempList.Clear();
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
                {
                    if (actor.staticData.RoleType != EACTORROLETYPE.EACTORROLETYPE_COMMANDER)
                    {
                        return false;
                    }

                    if (actor.TeamID != info.iAttackerTeam)
                    {
                        return false;
                    }

                    float fDis = UnityEngine.Vector3.Distance(actor.transform.position, defencer.transform.position);

                    // A commander is dropped when it is farther than m_GoldBound from the corpse,
                    // unless the attacker is the main hero. In that case every commander on the
                    // team qualifies, whatever its distance.
                    if (fDis > m_GoldBound && attackActor.InstanceID != LevelInfoManager.GetInstance().GetMainHeroID())
                    {
                        return false;
                    }

                    return true;
                }, m_tempList);

                for (int i = 0; i < m_tempList.Count; i++)
                {
                    DynamicCharactor curDyCharactor = m_tempList[i];
                    // Commanders are matched to the attacker by OwnerID, which decides between the
                    // full amount and the shared amount.
                    if (attackActor.OwnerID == curDyCharactor.OwnerID)
                    {
                        // 以战养战（最后一击）钱
                        curDyCharactor.DynamicData.ModifyCurrentValue(2541, (currentValue) =>
                        {
                            return currentValue + defencer.CombateData.DeadMoney;
                        });
                        PlayerStatics curPlayerStatic = LevelInfoManager.GetInstance().GetPlayerStatics(curDyCharactor.InstanceID);
                        if (curPlayerStatic != null)
                        {
                            curPlayerStatic.BattleMoney.Value += defencer.CombateData.DeadMoney;
                        }
                    }
                    else
                    {
                        // 别的击杀获得队友百分比的钱
                        curDyCharactor.DynamicData.ModifyCurrentValue(2541, (currentValue) =>
                        {
                            // The cast truncates the share. For example, DeadMoney 15 with
                            // Money_percents 0.5 gives 7.
                            return currentValue + (int)(Money_percents * (float)defencer.CombateData.DeadMoney);
                        });
                        PlayerStatics curPlayerStatic = LevelInfoManager.GetInstance().GetPlayerStatics(curDyCharactor.InstanceID);
                        if (curPlayerStatic != null)
                        {
                            curPlayerStatic.BattleMoney.Value += (int)(Money_percents * defencer.CombateData.DeadMoney);
                        }
                    }
                    // Set when at least one commander was paid. It gates the effect and the earn
                    // event below.
                    curKillPlayer = true;
                }

                m_tempList.Clear();
            }

            // The report and the earn event are produced only for kills by the player's team.
            if (info.iAttackerTeam == LevelInfoManager.GetInstance().PlayerTeamID)
            {
                // 战报
                if (null != LevelInfoManager.GetInstance().CurrentCombatReporterData)
                {
                    LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(3, (iCurrentMoney) =>
                    {
                        // Report key 3 accumulates the full DeadMoney for a commander attacker and
                        // the truncated share for any other attacker type.
                        return info.eAttackerType != (int)EACTORROLETYPE.EACTORROLETYPE_COMMANDER ? iCurrentMoney + (int)(Money_percents * defencer.CombateData.DeadMoney) : iCurrentMoney + defencer.CombateData.DeadMoney;
                    });
                }

                AddMoneyEvent eventArgs = xGameUtility.TEventArgs<AddMoneyEvent>.AutoCreate();
                eventArgs.Add_source = info.iDeadActorID;
                // The event amount is the full money when the main hero, or the unit the main hero
                // owns, made the kill, and the share otherwise.
                if (attackActor.OwnerID == LevelInfoManager.GetInstance().GetMainHeroID() || attackActor.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
                {
                    eventArgs.Add_num = defencer.CombateData.DeadMoney;
                }
                else
                {
                    eventArgs.Add_num = (int)(Money_percents * defencer.CombateData.DeadMoney);
                }

                // Nothing is shown when the amount is 0, for example when Money_percents is 0 and
                // the main hero was not involved.
                if(eventArgs.Add_num>0)
                {
                    if (curKillPlayer)//打钱
                    {
						FXParam fxparam = TPoolClass<FXParam>.AutoCreate ();
						fxparam.targetTrans = defencer.transform;
						fxparam.audioSource = attackActor.audio;
						fxparam.iScale = ((CharactorData)defencer.staticData).EffectScale;
						fxparam.iQuality = (int)QualityManager.GetInstance().QualitySetter;
						fxparam.onAttachToParent = defencer.GetAttachSfxHandler();
						fxparam.TargetType = (int)defencer.staticData.RoleType;
						fxparam.teamId = attackActor.TeamID;
						fxparam.skinId = attackActor.SkinID;
						fxparam.IsMian = LevelInfoManager.GetInstance().GetMainHeroMasterID() == defencer.OwnerID;
						float fduration = 1.0f;
						// The effect plays only on deaths of units outside the player's team,
						// while the earn event below is raised in either case.
						if (defencer.TeamID != LevelInfoManager.GetInstance().PlayerTeamID)
						{
							var  p = FXController.GetInstance().PlayEffect(10011, fxparam, out fduration);
						}
						LevelEventManager.GetInstance ().RaiseEvent(LevelEventDefine.ELE_EARN_MONEY_FROM_ENEMY, defencer, eventArgs);
					}
                }
            }


        }

        /// <summary>
        /// Updates the kill counters for the attacker team. Commander attackers also update the
        /// hero-kill counters. The same teamStatics variable is then reused to record the death on
        /// the defencer's team.
        /// </summary>
        private void _AddKillNum(TeamStatics teamStatics, DynamicCharactor defencer, int attacktype)
        {
            if (!defencer.IsValid() || (null == teamStatics))
            {
                return;
            }

            // 杀死角色数
            teamStatics.m_KillRoles[defencer.staticData.RoleType].Value += 1;

            if (attacktype == (int)EACTORROLETYPE.EACTORROLETYPE_COMMANDER)
            {
                // 英雄杀死的角色数
                teamStatics.m_TeamHeroKillRoles[defencer.staticData.RoleType].Value += 1;

                if (defencer.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_SOLDIER)
                {
                    // This counter is watched by _KillSolider or _EnemyKillSolider against
                    // BattleVivtoryKillSoliderNum.
                    teamStatics.m_TeamHeroKillSoidler.Value += 1;
                }
            }

            // 死亡数
            if (LevelInfoManager.GetInstance().GetTeamStatics(defencer.TeamID, out teamStatics))
            {
                teamStatics.m_DeadRoles[defencer.staticData.RoleType].Value += 1;
            }
        }

        /// <summary>
        /// Adds the dead actor's DeadExp to value 2005 on each living commander of the attacking
        /// team within m_GoldBound. When the main hero made the kill, every such commander
        /// qualifies.
        /// </summary>
        private void _AddExpDead(DynamicCharactor attackactor, DynamicCharactor defenceractor, int attackteamid)
        {
            if (!attackactor.IsValid() || !defenceractor.IsValid())
            {
                return;
            }
            
            m_tempList.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(charactor =>
            {
                if (charactor.TeamID == attackteamid && charactor.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_COMMANDER && charactor.Alive.Value)
                {
                    var dis = UnityEngine.Vector3.Distance(charactor.transform.position, defenceractor.transform.position);

                    // This test uses a strict "<", while the money filter excludes only distances
                    // greater than the bound. At exactly 15 a commander therefore receives money
                    // but no experience.
                    if (dis < m_GoldBound || attackactor.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID())
                    {
                        return true;
                    }
                }
                return false;
            }, m_tempList);
            int i=0;
            for (i = 0; i < m_tempList.Count;i++ )
            {
                m_tempList[i].DynamicData.ModifyCurrentValue(2005, (iCurrent) =>
                {
                    return iCurrent + defenceractor.CombateData.DeadExp;
                });
            }
            
        }
        
        /// <summary>
        /// Adds the dead actor's DeadEnergy to value 2301 on the attacker, if that attacker can
        /// still be found.
        /// </summary>
        private void _AddXpDead(DynamicCharactor actor, int attackid)
        {
            if (null == actor)
            {
                return;
            }
            var targetActor = DynamicCharactorMgr.GetInstance().FindCharactor(attackid);
            if (targetActor != null)
            {
                targetActor.DynamicData.ModifyCurrentValue(2301, (iCurrent) =>
                {
                    return iCurrent + actor.CombateData.DeadEnergy;
                });
            }
        }

        /// <summary>
        /// The common ending path for base death and kill thresholds. It records the winner, raises
        /// ELE_COMBAT_END only in the PVE combat model, and in offline mode fills and sends the
        /// report as RequestQuitCombat does.
        /// </summary>
        private void _OnBaseDead(object param)
        {
            CombatEndArgs info = param as CombatEndArgs;
            // 胜利阵营
            LevelInfoManager.GetInstance().WinTeam.Value = info.WinTeam;

            if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVE)
            {
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_END, null, info);
            }

            if (RemoteManager.GetInstance().OffLine)
            {
                // 填充战报
                // 当前关卡
                int CombatLevel = CombatDataRemoteManager.GetInstance().combatId;
                LevelInfoManager.GetInstance().CurrentCombatReporterData = CombatReporterDataManager.GetInstance().GetCombatReporterData(CombatLevel);

                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(1001, (currentValue) =>
                {
                    return 0;
                });

                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(1002, (currentValue) =>
                {
                    return 0;
                });

                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(1003, (currentValue) =>
                {
                    return 0;
                });

                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(1004, (currentValue) =>
                {
                    return 0;
                });


                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(1007, (currentValue) =>
                {
                    return 0;
                });



                // 发战报给服务器
                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_SERVER_NOTIFY_COMBAT_REPORTER, null, info);
            }
        }

        #endregion

        /// <summary>
        /// Clears the loading cache, sets the started flag and resets the client rate and the
        /// network simulation. It then stores the start time and begins the one-second countdown.
        /// </summary>
        private void _OnBattleStart(object sender, System.EventArgs e)
        {
            AbMgr.AbResMgr.CacheLoadingDic_Clear();

            LevelInfoManager.GetInstance().m_BattleStarted.Value = true;

            TSingleton<GameConfigMgr>.GetInstance().ClientAttributeModifyRate = 1.0f;
            TSingleton<GameConfigMgr>.GetInstance().NetSimulateType = NetSimulateType.NetSimulateType_None;

            // Holds the start time until _OnBattleEnd converts it into a duration.
            LevelInfoManager.GetInstance().BattleTimer = Time.time;


            StartCoroutine(_BattleTimeChange());
        }


        /// <summary>
        /// Clears the started flag. BattleTimer changes from start time to elapsed seconds; for
        /// example, start 10 and end 130 gives 120. A tutorial always counts as a player win and
        /// skips the server message.
        /// </summary>
        private void _OnBattleEnd(object sender, System.EventArgs e)
        {
            LevelInfoManager.GetInstance().m_BattleStarted.Value = false;
            LevelInfoManager.GetInstance().BattleTimer = Time.time - LevelInfoManager.GetInstance().BattleTimer;

            if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.Tutorial)
            {
                LevelInfoManager.GetInstance().WinTeam.Value = 1;
                this.StopAllBehaviour();
                UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_TeachLevelEnd, null);
                return;
            }

            TeamStatics teamStatics;
            if (!LevelInfoManager.GetInstance().GetTeamStatics(LevelInfoManager.GetInstance().PlayerTeamID, out teamStatics))
            {
                DevDebug.LogError(string.Format("Find team{0} static failed!", 1));
                return;
            }


            // Report key 1 is read as the level. Key 2 is the largest single hit kept by
            // _OnDamage, and key 3 is the money summed in _AddMoneyDead.
            int level = LevelInfoManager.GetInstance().CurrentCombatReporterData.GetValue(1);
            int hurttime = LevelInfoManager.GetInstance().CurrentCombatReporterData.GetValue(2);
            int money = LevelInfoManager.GetInstance().CurrentCombatReporterData.GetValue(3);
            // Minutes are rounded down and then 1 is added. For example, 150 seconds gives 2 + 1 =
            // 3.
            int CombatUse = (int)((Time.time - CombatDataRemoteManager.GetInstance().combatStarteTime) / 60.0f) + 1;

            int kill_num = teamStatics.m_KillRoles[EACTORROLETYPE.EACTORROLETYPE_COMMANDER].Value;
            int dead_num = teamStatics.m_DeadRoles[EACTORROLETYPE.EACTORROLETYPE_COMMANDER].Value;
            int report_id = 0;// 关卡战报不上传战报Id
            // The flag is 1 when the player team won and 2 otherwise, including the draw value 0
            // from a timeout. The initial 3 is always overwritten.
            int iWinFlag = 3;

            if (LevelInfoManager.GetInstance().WinTeam.Value == LevelInfoManager.GetInstance().PlayerTeamID)
            {
                iWinFlag = 1;
            }
            else
            {
                iWinFlag = 2;
            }

            // 发消息给服务器战斗结束消息
            NetManager.GetInstance().SendToServerReqCombatProtcol(23,
                        new object[] { CombatDataRemoteManager.GetInstance().combatId,
                    iWinFlag,
                    level,
                    hurttime,money,
                    kill_num,
                    dead_num,
                    CombatUse,
                    report_id,
                    ItemUnitMgr.GetInstance().PickList
                });

            var evt = e as CombatEndArgs;
            if (e != null)
            {
                // The end arguments are cloned into PVECombatReport.
                LevelInfoManager.GetInstance().PVECombatReport = evt.Clone();
            }

            // Behaviours are stopped only after the server message has been built and sent.
            StopAllBehaviour();

            RemoteManager.GetInstance().GetServerTime();
        }


        /// <summary>
        /// The countdown coroutine lowers the time by 1 each second, so the end comes one second
        /// after it shows 0, when it reaches -1.
        /// </summary>
        private void _OnGameTimeChanged(int iCur, int iLast)
        {
            if (iCur < 0)
            {
                this._OnGameTimeOver();
            }
        }


        /// <summary>
        /// Decides a timeout by comparing the scores of teams 1 and 2: the higher score wins and a
        /// tie yields team 0. It then raises the end event without Reason or KillNum and
        /// deactivates this object.
        /// </summary>
        private void _OnGameTimeOver()
        {
            int winteam = 1;

            TeamStatics FteamStatics, steamStatics;
            if (!LevelInfoManager.GetInstance().GetTeamStatics(1, out FteamStatics))
            {
                DevDebug.LogError(string.Format("Find team{0} static failed!", 1));
                return;
            }

            if (!LevelInfoManager.GetInstance().GetTeamStatics(2, out steamStatics))
            {
                DevDebug.LogError(string.Format("Find team{0} static failed!", 2));
                return;
            }

            if (FteamStatics.m_Srore.Value < steamStatics.m_Srore.Value)
            {
                winteam = 2;
            }
            else if (FteamStatics.m_Srore.Value == steamStatics.m_Srore.Value)
            {
                winteam = 0;
            }

            LevelInfoManager.GetInstance().WinTeam.Value = winteam;


            // PVE计算出胜负之后直接抛Combat End
            var eventargs = xGameUtility.TEventArgs<CombatEndArgs>.AutoCreate();
            eventargs.WinTeam = winteam;
            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_END, null, eventargs);

            // Deactivating the GameObject stops this component's Update and its countdown
            // coroutine.
            gameObject.SetActive(false);
        }


        /// <summary>
        /// When the player team's heroes reach the soldier-kill threshold (default 50) outside a
        /// tutorial, the player team wins. The check uses "&gt;=", so every later increment passes
        /// it again.
        /// </summary>
        void _KillSolider(int iCur, int iLast)
        {
            if (iCur >= BattleVivtoryKillSoliderNum && CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.Tutorial)
            {
                selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CombatEndArgs combatEndArgs = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CombatEndArgs.AutoCreate();
                combatEndArgs.WinTeam = LevelInfoManager.GetInstance().PlayerTeamID;
                combatEndArgs.Reason = BattleEndReason.BattleEnd_Kill_Soldier;
                combatEndArgs.KillNum = BattleVivtoryKillSoliderNum;

                _OnBaseDead(combatEndArgs);
            }
        }
        /// <summary>
        /// Ends the battle as a player win once the player's commander kills reach
        /// BattleVivtoryKillHeroNum (default 6), except in a tutorial.
        /// </summary>
        void _KillHero(int iCur, int iLast)
        {
            if (iCur >= BattleVivtoryKillHeroNum && CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.Tutorial)
            {
                selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CombatEndArgs combatEndArgs = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CombatEndArgs.AutoCreate();
                combatEndArgs.WinTeam = LevelInfoManager.GetInstance().PlayerTeamID;
                combatEndArgs.Reason = BattleEndReason.BattleEnd_Kill_Hero;
                combatEndArgs.KillNum = BattleVivtoryKillHeroNum;

                _OnBaseDead(combatEndArgs);
            }
        }
        /// <summary>
        /// Mirrors _KillSolider for the enemy team and awards the enemy team the win.
        /// </summary>
        void _EnemyKillSolider(int iCur, int iLast)
        {
            if (iCur >= BattleVivtoryKillSoliderNum && CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.Tutorial)
            {
                selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CombatEndArgs combatEndArgs = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CombatEndArgs.AutoCreate();
                combatEndArgs.WinTeam = LevelInfoManager.GetInstance().EnmyTeamID;
                combatEndArgs.Reason = BattleEndReason.BattleEnd_Kill_Soldier;
                combatEndArgs.KillNum = BattleVivtoryKillSoliderNum;

                _OnBaseDead(combatEndArgs);
            }
        }
        /// <summary>
        /// Mirrors _KillHero for the enemy team and awards the enemy team the win.
        /// </summary>
        void _EnemyKillHero(int iCur, int iLast)
        {
            if (iCur >= BattleVivtoryKillHeroNum && CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.Tutorial)
            {
                selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CombatEndArgs combatEndArgs = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.CombatEndArgs.AutoCreate();
                combatEndArgs.WinTeam = LevelInfoManager.GetInstance().EnmyTeamID;
                combatEndArgs.Reason = BattleEndReason.BattleEnd_Kill_Hero;
                combatEndArgs.KillNum = BattleVivtoryKillHeroNum;

                _OnBaseDead(combatEndArgs);
            }
        }

        /// <summary>
        /// Stops every Animation component on this object and its children.
        /// </summary>
        private void StopAllAnimation()
        {
            Animation[] arrAnimation = gameObject.GetComponentsInChildren<Animation>();
            foreach (Animation animation in arrAnimation)
            {
                animation.Stop();
            }
        }

        /// <summary>
        /// Resets and disables each Reactor on this object, then on every living actor that is not
        /// a commander.
        /// </summary>
        private void StopAllBehaviour()
        {
            reactors = this.GetComponents<Reactor>();
            for (int i = 0; i < reactors.Length; ++i)
            {
                reactors[i].RestBehaviour(false);
                this.reactors[i].enabled = false;
            }

            targeList.Clear();
            var mgr = DynamicCharactorMgr.GetInstance();
            mgr.GetActorByFilterFun(ac=>
            {
                if(ac.staticData.RoleType == EACTORROLETYPE.EACTORROLETYPE_COMMANDER) return false;
                if (!ac.Alive.Value) return false;
                return true;
            }, targeList);
            for (int i = 0; i < targeList.Count; ++i)
            {
                var target = targeList[i];
                if (target == null) continue;
                // The field is reassigned for each target, so reactors[j] and this.reactors[j]
                // refer to the same array in the loop below.
                reactors = target.transform.GetComponents<Reactor>();
                for (int j = 0; j < reactors.Length; ++j)
                {
                    reactors[j].RestBehaviour(false);
                    this.reactors[j].enabled = false;
                }
            }
        }

        /// <summary>
        /// The flag is already set when _OnBattleStart starts this coroutine, so the first wait
        /// normally ends at once. The loop then lowers the battle time each second until coroutines
        /// are stopped.
        /// </summary>
        protected IEnumerator _BattleTimeChange()
        {
            while (!LevelInfoManager.GetInstance().m_BattleStarted.Value)
            {
                yield return new WaitForEndOfFrame();
            }

            while (true)                
            {
                yield return new WaitForSeconds(1.0f);
                LevelInfoManager.GetInstance().m_BattleTime.ValueInt -= 1;
            }
        }
        /// <summary>
        /// Loads the level reactable from "level/" plus m_LevelReact and attaches it to a behaviour
        /// Reactor with tickDuration 0. It then adds ReactLevelBehaviour after that Reactor.
        /// </summary>
        private void _InitBehaviour()
        {
            string levelReactPath = m_LevelReact;
            string reactPath = string.Format("level/{0}", levelReactPath);
            Reactable levelReact = ReactableLib.GetInstance().GetObject(reactPath);
            var reactor = this.gameObject.AddComponent<Reactor>();
            reactor.type = Reactor.ReactorType.Reactor_Behaviour;
            reactor.reactable = levelReact;
            reactor.tickDuration = 0f;
            this.gameObject.AddComponent<ReactLevelBehaviour>();
        }

        /// <summary>
        /// Set through SetLevelReact. When it is left empty, the lookup path is just "level/".
        /// </summary>
        private string m_LevelReact =  string.Empty;
        
        /// <summary>
        /// Only hits by commanders are recorded. A hit across teams records its attacker and the
        /// seconds since combat start against the defender. Report key 2 keeps the largest damage
        /// seen; for example, hits of 120 then 80 keep 120, and a later 150 replaces it.
        /// </summary>
        protected void _OnDamage(object sender, System.EventArgs param)
        {
            DamageInfo info = param as DamageInfo;
            if (null == info)
            {
                return;
            }

            DynamicCharactor attackActor = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            if (attackActor == null)
            {
                return;
            }
            if (attackActor.staticData.RoleType != EACTORROLETYPE.EACTORROLETYPE_COMMANDER)
            {
                return;
            }


            if (info.iAttackTeamID != info.iDefencerTeamID)
            {
                var dmsource = new selneRo.GameLogic.GameStrategy.Combat.DamageSourceInfo();
                dmsource.AttackInstanceID = info.iAttackID;
                dmsource.AttackTime = Time.time - CombatDataRemoteManager.GetInstance().combatStarteTime;
                xGameUtility.TSingleton<selneRo.GameLogic.GameStrategy.Combat.CombatDamageManager>.GetInstance().ModifyDamageSource(info.iDefencerID, dmsource);
            }
            

            // 记录战报
            if(null != LevelInfoManager.GetInstance().CurrentCombatReporterData)
            {
                LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(2, (iCurrentMaxHurt) =>
                {
                    return iCurrentMaxHurt >= info.iDamage ? iCurrentMaxHurt : info.iDamage;
                });
            }
        }

        #region imp_interface
        /// <summary>
        /// This must be called before Start, because _InitBehaviour reads the name only there.
        /// </summary>
        public void SetLevelReact(string levelReact)
        {
            m_LevelReact = levelReact;
        }

        #endregion

        private static GameStrategyPVE _instance = null;

        /// <summary>
        /// The fraction of DeadMoney paid to teammates who did not make the kill.
        /// </summary>
        private float Money_percents;


        /// <summary>
        /// The player's and the enemy's team statistics, whose counters were subscribed in Awake.
        /// </summary>
        private selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.TeamStatics BattleVivtory;
        private selneRo.Project.Assets.Scripts.LevelScript.LevelConfig.TeamStatics BattleVivtoryEnemy;
        /// <summary>
        /// The victory thresholds, with defaults 50 and 6 when the settings are missing.
        /// </summary>
        int BattleVivtoryKillSoliderNum;
        int BattleVivtoryKillHeroNum;



        /// <summary>
        /// The distance limit around a corpse, used by the money-sharing and experience-sharing
        /// filters.
        /// </summary>
        private int m_GoldBound = 15;
        /// <summary>
        /// Shared scratch list for _AddMoneyDead and _AddExpDead. Each clears it before filling it.
        /// </summary>
        private System.Collections.Generic.List<DynamicCharactor> m_tempList = new System.Collections.Generic.List<DynamicCharactor>(); 
    }
}
