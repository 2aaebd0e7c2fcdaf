/*
 * Routes combat results (damage, healing, death, respawn and level-up) either through local
 * calculation or through server notifications, depending on the PVE/PVP combat model read from
 * CombatDataRemoteManager. In PVE, RequestDamage and RequestHeal check the request, pick a
 * delegate for the damage or heal source, send the computed value to the server, and change HP or
 * other stats locally only under standalone net simulation, through _NotifyDamage and _NotifyHeal.
 * In PVP, the OnServerNotify* entry points apply values the server has already decided. Damage
 * formulas run through a list of CombatBaseProcesser objects indexed by CombatProcesserType and a
 * Lua state loaded from the "Damage" package. InitStrategy must build both before ProcessCombat
 * can work. Results reach the rest of the game as LevelEventManager events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;

using xGameUtility;
using xGameUtility.Unilua;
using xGameData.SkillEffect;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.EventProcesser;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility.UniluaManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using xGameData.Charactor;
using xGameData.Config;

using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using EInstEffectType = xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType;
using EBuffEffectType = xGameData.SkillEffect.SkillEffectDataDefine.EBuffEffectType;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat
{
    /// <summary>
    /// Singleton reached through TSingleton. Dispose only clears the processor list and the fog
    /// callback, so m_eventProcesser and m_luaState keep their values until InitStrategy runs
    /// again.
    /// </summary>
    public class CombatStrategy : xGameUtility.TSingleton<CombatStrategy>, IDisposable
    {
        /// <summary>
        /// Lua global called before every damage stage to pass the attacker and defender types.
        /// ProcessCombat pushes exactly two integers for it.
        /// </summary>
        private const string DamagePrevLuaFun = "SetParam";
        /// <summary>
        /// Package the Lua state is loaded from. It is also handed to each processor together with
        /// the name of the Lua function that processor evaluates.
        /// </summary>
        private const string DamageLuaName = "Damage";
        
        /// <summary>
        /// ProcessCombat indexes this list with (int)CombatProcesserType. The add order in
        /// InitStrategy (physical, spell, total, final) is therefore what maps each enum value to
        /// its processor.
        /// </summary>
        private List<CombatBaseProcesser> m_listProcesser = new List<CombatBaseProcesser>();

        /// <summary>
        /// Created by InitStrategy as a PVE or PVP processor. The EventProcesser getter creates it
        /// on first read.
        /// </summary>
        private BaseEventProcesser m_eventProcesser;
        /// <summary>
        /// Stays null when the damage package fails to load. ProcessCombat then refuses every
        /// calculation.
        /// </summary>
        private xGameLuaMgr m_luaState;

        public GetPosNotInFogWall getPosNotInFogWallFunc = null;

        public BaseEventProcesser EventProcesser
        {
            // Reading this while the field is null runs the whole InitStrategy, which also
            // rebuilds the processor list and reloads the Lua state as a side effect.
            get 
            {
                if (null == m_eventProcesser)
                {
                    InitStrategy();
                }
                return m_eventProcesser; 
            }
            set
            {
                // Assigning null here makes the next read call InitStrategy again.
                m_eventProcesser = value;
            }
        }

        /// <summary>
        /// After Dispose the processor list is empty, so the next ProcessCombat call runs
        /// InitStrategy again.
        /// </summary>
        public void Dispose()
        {
            m_listProcesser.Clear();
            getPosNotInFogWallFunc = null;
        }

        public void InitStrategy()
        {
			// Clearing first keeps repeated calls from appending a second set, which would leave
			// stale entries at the indices ProcessCombat uses.
			m_listProcesser.Clear();
            // The mode is read only at init time. Both branches register the same four processors
            // in the same order and differ only in the event processor class, so after a mode
            // change InitStrategy has to run again to switch it.
            if (xGameUtility.TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                // Each processor receives the package name and the name of the Lua function it
                // evaluates for its stage.
                m_listProcesser.Add(new CombatADProcesser(DamageLuaName, "CalPhyDamage"));
                m_listProcesser.Add(new CombatAPProcesser(DamageLuaName, "CalSplDamage"));
                m_listProcesser.Add(new CombatTotalProcesser(DamageLuaName, "CalTotalDamage"));
                m_listProcesser.Add(new CombatFinalProcesser(DamageLuaName, "CalFinalDamage"));  
              
                m_eventProcesser = new PVEEventProcesser();
            }
            else
            {
                m_listProcesser.Add(new CombatADProcesser(DamageLuaName, "CalPhyDamage"));
                m_listProcesser.Add(new CombatAPProcesser(DamageLuaName, "CalSplDamage"));
                m_listProcesser.Add(new CombatTotalProcesser(DamageLuaName, "CalTotalDamage"));
                m_listProcesser.Add(new CombatFinalProcesser(DamageLuaName, "CalFinalDamage"));  

                m_eventProcesser = new PVPEventProcesser();
            }

            // The state is loaded once per InitStrategy call. A failure is only logged and leaves
            // m_luaState null.
            m_luaState = TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage(DamageLuaName, LuaHelper.LIB_NAME, null, false);
            if (null == m_luaState)
            {
                DevDebug.LogError("Load damage lua failed");
            }
            else
            {
                // Opens SLuaHelper's library in the freshly loaded state before any damage
                // function is called on it.
                SLuaHelper.OpenLib(m_luaState);
            }
        }

        /// <summary>
        /// Computes one damage stage for PVE. It returns false with iResult 0 in PVP, for a type at
        /// or past INVALID, without a Lua state, or when the SetParam call throws. Otherwise it
        /// returns the chosen processor's result. Example: (int)type of 2 selects the third entry,
        /// the CombatTotalProcesser.
        /// </summary>
        internal bool ProcessCombat(int attackerType, int defencerType, CombatProcesserType type, CombatBaseProcesserParam inputParams, out int iResult)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                iResult = 0;
                return false;
            }

            // Lazy initialisation covers the first call and any call after Dispose.
            if (m_listProcesser.Count < 1)
            {
                InitStrategy();
            }

            // INVALID works as the upper bound of the valid types, so any value at or past it is
            // rejected before the list is indexed.
            if (type >= CombatProcesserType.INVALID)
            {
                iResult = 0;
                return false;
            }

            if (null == m_luaState)
            {
                DevDebug.LogError("Load damage lua failed");
                iResult = 0;
                return false;
            }

            try
            {     
                // The function goes on the stack first and its two integer arguments after it,
                // then Call runs it. This sets the attacker and defender types inside the script
                // before the processor evaluates its stage.
                m_luaState.GetGlobal(CombatStrategy.DamagePrevLuaFun);
                m_luaState.PushInteger(attackerType);
                m_luaState.PushInteger(defencerType);
                m_luaState.Call();
            }
            catch (Exception)
            {
                DevDebug.LogError("Load set param lua failed");
                iResult = 0;
                return false;
            }


            // The processor reads inputParams and writes iResult through its own out parameter.
            bool result = m_listProcesser[(int)type].Process(inputParams, out iResult);

            return result;
        }


        /// <summary>
        /// PVE-only entry point for a hit. Every request that passes the mode and battle-time
        /// checks raises the hit event, even if later checks stop the damage.
        /// </summary>
        internal void RequestDamage(DamageInfo info)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE)
            {
                return;
            }

            // A battle time of zero or below means no battle is running, so the request is dropped
            // before any event is raised.
            int totalBattleTime = TSingleton<LevelInfoManager>.GetInstance().m_BattleTime.ValueInt;
            if (0 >= totalBattleTime)
            {
                return;
            }


            // Event args come from the TEventArgs pool through AutoCreate and are filled only with
            // the attacker and defender ids and the source.
            HitTargetArgs e = TEventArgs<HitTargetArgs>.AutoCreate() as HitTargetArgs;
            e.AttackerID = info.iAttackID;
            e.DefencerID = info.iDefencerID;
            e.eSourceType = info.eSourceType;
            e.iSourceID = info.iSourceID;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_HIT_TARGET, null, e);

           
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                return;
            }



            // The defender must be registered in DynamicCharactorMgr. Otherwise only the hit event
            // has happened.
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if (null == defencer)
            {
                return;
            }

            // When the defender has state 3019 and it is false, the damage is ignored. When
            // GetState reports no such state, processing continues.
            bool state = false;
            if (defencer.GetState(3019, out state))
            {
                if (!state) return;
            }

            // Special case in single-level map mode for a player-role character on team 1 with
            // RoleID 224. When its value 2101 is below the incoming damage, state 3019 is cleared,
            // so later requests stop at the check above. This request itself still goes on to
            // _ProcessDamage.
            if ( (int)TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == (int)CombatMapMode.SINGLE_LEVEL &&
                (int)defencer.staticData.RoleType == (int)EACTORROLETYPE.PLAYER &&
                defencer.TeamID == 1 && defencer.staticData.RoleID == 224)
            {
                int healthValue = 0;
                defencer.DynamicData.GetValue(2101, out healthValue);
                if (healthValue < info.iDamage)
                {
                    defencer.SetState(3019, false);
                }
            }
            
            

            _ProcessDamage(info);
        }

        /// <summary>
        /// PVE-only heal entry point, gated on a running battle like RequestDamage. It then rejects
        /// heals whose effect is marked as vampire.
        /// </summary>
        internal void RequestHeal(HealParam healParam)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE)
            {
                return;
            }

            int totalBattleTime = TSingleton<LevelInfoManager>.GetInstance().m_BattleTime.ValueInt;
            if (0 >= totalBattleTime)
            {
                return;
            }



            //吸血技能不能加血
            SkillEffectData skillEffectData;
            // Missing effect data does not block the heal. Only an entry that is found and whose
            // VampireType is EEVT_VAMPIRE stops it.
            if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(healParam.skillEffectId, out skillEffectData) && null != skillEffectData)
            {
                if (skillEffectData.VampireType == SkillEffectDataDefine.EEffectVampireType.EEVT_VAMPIRE)
                {
                    return;
                }
            }

            _ProcessHeal(healParam);
        }

        /// <summary>
        /// In PVP the server's damage is applied directly through _NotifyDamage, with no processor
        /// selection and no shield pass.
        /// </summary>
        internal void OnServerNotifyDamage(DamageInfo info)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                _NotifyDamage(info);
            }
        }

        /// <summary>
        /// A null heal argument is ignored. cur is the absolute value the server sends, and
        /// _ServerNotifyHeal uses it for HP and MP.
        /// </summary>
        internal void OnServerNotifyHeal(HealEventArg healArg, int cur)
        {
            if (null == healArg)
                return;
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                _ServerNotifyHeal(healArg, cur);
            }
        }

        /// <summary>
        /// PVP death from the server. damageType arrives as an int and is cast to
        /// EDamageSourceType. The assist list and reconnect flag are passed through unchanged.
        /// </summary>
        internal void OnServerNotifyDead(int iDeadActor, int iAttackerID, int iAttackerTeam, int iAttackerType
            , int damageType, int sourceID, int skillsourceID, int iMoney, int iExp, List<int> mAssistList = null
            , int mDead = 0, bool isrconnect = false)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                _ProcessDead(iDeadActor, iAttackerID, iAttackerTeam, iAttackerType, (EDamageSourceType)damageType
                    , sourceID, skillsourceID, iMoney, iExp, mAssistList, mDead, isrconnect);
            }
        }

        /// <summary>
        /// PVE counterpart of OnServerNotifyDead. It passes no assist list, and the reconnect flag
        /// keeps its false default.
        /// </summary>
        internal void OnProcessNotifyDead(int iDeadActor, int iAttackerID, int iAttackerTeam, int iAttackerType
            , int damageType, int sourceID, int skillsourceID, int iMoney, int iExp, int mDead = 0)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                _ProcessDead(iDeadActor, iAttackerID, iAttackerTeam, iAttackerType, (EDamageSourceType)damageType
                    , sourceID, skillsourceID, iMoney, iExp, null, mDead);
            }
        }


        /// <summary>
        /// Respawn is applied only in PVP, where the server supplies the position.
        /// </summary>
        internal void OnServerNotifyRespawn(int iRespawn, Vector3 pos)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                _ProcessRepawn(iRespawn, pos);
            }
        }

        /// <summary>
        /// Level notices only ever raise a level. An actor at level 5 notified with 4 stays at 5,
        /// and notified with 7 becomes 7.
        /// </summary>
        internal void OnServerNotifyLevelup(int iActor, int iLevel)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(iActor);
                if (!CharactorHelper.IsValid(actor))
                {
                    DevDebug.Log("OnServerNotifyLevelup:IsValid(actor) false ,id=" + iActor);
                    return;
                }

                int actorLevel = 1;
                actor.DynamicData.GetValue((int)EACTORDATA.ACTOR_DATA_LEVEL, out actorLevel);

                if (iLevel > actorLevel)
                {
                    // Writes iLevel as the new current level value.
                    actor.DynamicData.ModifyCurrentValue((int)EACTORDATA.ACTOR_DATA_LEVEL, iLevel);
                }
            }
        }

        /// <summary>
        /// Applies a server heal. For HP and MP it overwrites the stat with the server's curvalue
        /// instead of adding to it. For XP it adds a delta clamped to the maximum, the same way
        /// _NotifyHeal does.
        /// </summary>
        private void _ServerNotifyHeal(HealEventArg healArg, int curvalue)
        {
            DynamicCharactor healTarget = DynamicCharactorMgr.GetInstance().FindCharactor(healArg.iHealTargetID);
            if (null == healTarget)
            {
                return;
            }

            // Both start as HP only as placeholders. The default case returns before they are
            // used.
            EACTORDATA curType = EACTORDATA.ACTOR_DATA_HP;
            EACTORDATA maxType = EACTORDATA.ACTOR_DATA_HP;
            HealParam.HealType healType = (HealParam.HealType)healArg.eHealType;
            switch (healType)
            {
                case HealParam.HealType.HP:
                    curType = EACTORDATA.ACTOR_DATA_HP;
                    maxType = EACTORDATA.ACTOR_DATA_MAXHP;
                    break;
                case HealParam.HealType.MP:
                    curType = EACTORDATA.ACTOR_DATA_MP;
                    maxType = EACTORDATA.ACTOR_DATA_MAXMP;
                    break;
                case HealParam.HealType.XP:
                    curType = EACTORDATA.ACTOR_DATA_XP;
                    maxType = EACTORDATA.ACTOR_DATA_MAX_XP;
                    break;
                default:
                    DevDebug.LogError("Heal type parameter is wrong.");
                    return;
            }


            int oldHealValue = 0;
            healTarget.DynamicData.GetValue((int)curType, out oldHealValue);


            int healMaxValue = 0;
            healTarget.DynamicData.GetValue((int)maxType, out healMaxValue);

            // On the HP/MP path healArg.iHealValue is left untouched, so the healed event reports
            // the server's heal amount while the stored stat becomes curvalue.
            if (healArg.eHealType == (int)HealParam.HealType.HP || healArg.eHealType == (int)HealParam.HealType.MP)
            {
                healTarget.DynamicData.ModifyCurrentValue((int)curType, (iCurrent) =>
                {
                    return curvalue;
                });
            }
            else
            {
                // Clamp to the cap. Example: XP 80, max 100, heal 30 turns iHealValue into 20 and
                // the result into 100. A value already above the max gives a negative delta.
                if (oldHealValue + healArg.iHealValue > healMaxValue)
                {
                    healArg.iHealValue = healMaxValue - oldHealValue;
                }
                healTarget.DynamicData.ModifyCurrentValue((int)curType, (iCurrent) =>
                {
                    return iCurrent + healArg.iHealValue;
                });
            }


            // A zero delta (for example XP already at the cap) raises no event, though the stat
            // has already been written.
            if (0 == healArg.iHealValue)
            {
                return;
            }
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_HEALED, healTarget, healArg);
        }  


        /// <summary>
        /// Selects the damage delegate by source type: normal attack, skill or item through their
        /// effect data, and rebound for EDST_RETURN. Any other source type does nothing. The
        /// PROCESSDAMAGE event is raised before the delegate runs.
        /// </summary>
        protected void _ProcessDamage(DamageInfo info)
        {
            DamagerProcesser damageProcesser = null;
            if (info.eSourceType == EDamageSourceType.EDST_ATTACK)
            {
                damageProcesser = new DamagerProcesser(CombatNormalAttackCmpl.Process);
            }
            else if (info.eSourceType == EDamageSourceType.EDST_SKILL ||
                info.eSourceType == EDamageSourceType.EDST_ITEM)
            {
                damageProcesser = _GetSkillProcess(info.iSourceID);
            }
            else if (info.eSourceType == EDamageSourceType.EDST_RETURN)
            {
                damageProcesser = new DamagerProcesser(BuffReboundEffectCmd.Process);
            }
          
            if (null == damageProcesser)
            {
                return;
            }


            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_PROCESSDAMAGE
                , null, info);

            // The delegate computes the damage into info. A false result stops everything,
            // including the network message.
            bool process = damageProcesser.Invoke(info);
            if (!process)
            {
                return;
            }


            // Only positive damage raises REQUESTDAMAGE, gets reduced by shields and is sent to
            // the server. Zero or negative damage still reaches the standalone branch below, where
            // _NotifyDamage returns at once.
            if (info.iDamage > 0)
            {
                DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
                if (null != defencer)
                {
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE
                        , defencer, info);

                    // The shield pass runs before the send, so the server receives the damage left
                    // after shields.
                    if(defencer.ShielD.Value != null)
                    {
                        _NotifyDamageSkill(info);
                    }

                    // Sends the damage info tagged with the attacker's team and the defender's AI
                    // type.
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)xGameData.Net.LogicOpCode.UDP_EC_DAMAGE
                        , new object[] { info }, info.iAttackTeamID, (int)defencer.AIType);
                }
            }


            // 本地处理逻辑数据
            // 客户端进行逻辑处理操作的目的可能有以下 1. 客户端的新效果叠加 2. 演示 3. client act
            int netSimulateType = (int)TSingleton<GameConfigMgr>.GetInstance().NetSimulateType;
            // Only standalone simulation changes HP here. In any other simulation mode this method
            // leaves the defender's stats unchanged.
            if (netSimulateType == (int)SystemConfigData.NetSimulateType.STANDALONE)
            {
                _NotifyDamage(info);
            }
        }

        /// <summary>
        /// Reduces info.iDamage by the defender's shield entries in list order. Each entry sees the
        /// damage already reduced by the entries before it, and null entries are skipped.
        /// </summary>
        protected void _NotifyDamageSkill(DamageInfo info)
        {
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            DynamicCharactor AttackCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);

            if (null == defencer)
            {
                return;
            }

            if(null == AttackCharactor)
            {
                return;
            }

            for (int count = 0;count < defencer.ShielD.Value.ShieldDataList.Count; count++)
            {
                if(defencer.ShielD.Value.ShieldDataList[count] == null)
                {
                    continue;
                }
                // Example: damage 200 and m_DamagePercent 25 change shield value by
                // -(int)(200*0.25) = -50 and leave damage (int)(200*0.75) = 150. A next entry at
                // 40% then takes 60 and leaves 90.
                if (defencer.ShielD.Value.ShieldDataList[count].m_DamagePercent != 0.0f && defencer.ShielD.Value.ShieldDataList[count].m_MaxDamage > 0)
                {
                    defencer.AddSheildValue(count,-(int)(info.iDamage * (defencer.ShielD.Value.ShieldDataList[count].m_DamagePercent / 100.0f)));
                    info.iDamage = (int)(info.iDamage * (1.0f - defencer.ShielD.Value.ShieldDataList[count].m_DamagePercent / 100.0f));

                    if (defencer.ShielD.Value.ShieldDataList[count].m_MaxDamage < 0)
                    {
                        info.iDamage += Math.Abs(defencer.ShielD.Value.ShieldDataList[count].m_MaxDamage);
                    }
                }

                int nHpValue = 0;
                // When an entry has a nonzero m_MinRestHp and current HP minus damage would reach
                // it or fall below it, damage is cut to leave exactly that HP. Example: HP 120,
                // damage 150, MinRestHp 1 gives damage 119.
                if (defencer.ShielD.Value.ShieldDataList[count].m_MinRestHp != 0 && defencer.DynamicData.GetValue((int)EACTORDATA.ACTOR_DATA_HP, out nHpValue) && nHpValue - info.iDamage <= defencer.ShielD.Value.ShieldDataList[count].m_MinRestHp)
                {
                    info.iDamage = nHpValue - defencer.ShielD.Value.ShieldDataList[count].m_MinRestHp;
                }
            }
        }
        
        /// <summary>
        /// Applies damage locally. It lowers HP, raises the attack and damage events, runs the
        /// source-specific notify delegate, and handles death when HP reaches zero.
        /// </summary>
        protected void _NotifyDamage(DamageInfo info)
        {
            if (info.iDamage <= 0)
            {
                return;
            }

            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            DynamicCharactor AttackCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(info.iAttackID);
            
            if (null == defencer)
            {
                return;
            }

            if (null == AttackCharactor)
            {
                return;
            }

            // Overkill is clamped inside the update. HP 30 hit for 50 sets info.iDamage to 30 and
            // HP to 0, so every later event reports the damage actually dealt.
            defencer.DynamicData.ModifyCurrentValue((int)EACTORDATA.ACTOR_DATA_HP, (iCurrent)=>{
                if (iCurrent < info.iDamage)
                {
                    info.iDamage = iCurrent;
                }
                return iCurrent - info.iDamage;
            });

            // The ATK event is raised on the attacker after HP has already changed.
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_ATK, AttackCharactor, info);

            // A notify delegate exists only for normal attacks and skills. Item and rebound damage
            // get none here.
            NotifyDamageProcesser damageNotifyProcesser = null;
            if (info.eSourceType == EDamageSourceType.EDST_ATTACK)
            {
                damageNotifyProcesser = new NotifyDamageProcesser(CombatNormalAttackCmpl.NotifyProcess);
            }
            else if (info.eSourceType == EDamageSourceType.EDST_SKILL)
            {
                damageNotifyProcesser = _GetSkillDamageNotifyProcess(info.iSourceID);
            }
            if (null != damageNotifyProcesser)
            {
                damageNotifyProcesser.Invoke(info);
            }     

            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, defencer, info);

            int iDefCurentHp = 0;
            // HP at or below zero after the subtraction sends a dead message to the server in
            // every mode. Only PVE goes on to resolve the death locally.
            if (defencer.DynamicData.GetValue((int)EACTORDATA.ACTOR_DATA_HP, out iDefCurentHp))
            {
                if (iDefCurentHp <= 0)
                {
                    // The source skill id is sent as its absolute value, matching the value passed
                    // to _ProcessDead below.
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)xGameData.Net.LogicOpCode.UDP_EC_DEAD,
                        new object[] { info.iDefencerID, info.iAttackID, info.iAttackTeamID, info.eAttackerType, (int)info.eSourceType, info.iSourceID, Mathf.Abs(info.iSourceSkillID) }, AttackCharactor.TeamID, (int)AttackCharactor.AIType);

                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                    {
                        // A delay-dead or undead buff postpones death. DELAY_DEAD is raised
                        // instead of _ProcessDead, though the dead message has already gone out.
                        if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffectByType(defencer.InstanceID
                            , (int)BufferStateType.EBST_DELAYDEAD) || TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffectByType(defencer.InstanceID
                                , (int)BufferStateType.EBST_UNDEAD))
                        {
                            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_DELAY_DEAD, defencer, info);
                            return;
                        }

                        // Local PVE deaths carry 0 money and 0 exp.
                        _ProcessDead(info.iDefencerID, info.iAttackID, info.iAttackTeamID, info.eAttackerType
                            , info.eSourceType, info.iSourceID, Mathf.Abs(info.iSourceSkillID), 0, 0, null, 0, false);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a death only for a found actor whose Alive is true, so notices for actors
        /// already marked not alive are ignored. A nonzero mDead marks the actor as reliving.
        /// </summary>
        protected void _ProcessDead(int iDeadID, int iAttackerID, int iAttakcerTeam, int eAttackerType
            , EDamageSourceType damageType, int sourceID, int skillsourceID, int iMoney, int iExp, List<int> assistList = null, int mDead = 0, bool isconnect = false)
        {
            
            DynamicCharactor deadActor = DynamicCharactorMgr.GetInstance().FindCharactor(iDeadID);

            if (null != deadActor)
            {
                if (deadActor.Alive.Value)
                {
                    DeadEventArgs deadArg = TEventArgs<DeadEventArgs>.AutoCreate() as DeadEventArgs;
                    deadArg.iDeadActorID = deadActor.InstanceID;
                    deadArg.iAttackActorID = iAttackerID;
                    deadArg.eAttackerType = eAttackerType;
                    deadArg.iAttackerTeam = iAttakcerTeam;
                    deadArg.eSourceType = damageType;
                    deadArg.iSourceID = sourceID;
                    deadArg.iSourceSkillID = skillsourceID;
                    deadArg.iMoney = iMoney;
                    deadArg.iExp = iExp;
                    deadArg.iDeadState = mDead;
                    deadArg.isReconnect = isconnect;
                    deadArg.mAssistList = assistList;
                    if (mDead == 0)
                    {
                        deadActor.IsReliving = false;
                    }
                    else
                    {
                        deadActor.IsReliving = true;
                    }
                    // PROCESS_DEAD and then NOTIFYDEAD are raised with the same args object, in
                    // that order.
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_PROCESS_DEAD, deadActor, deadArg);
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, deadActor, deadArg);
                }
            }
        } 

        protected void _ProcessRepawn(int iRespawnActorID, Vector3 pos)
        {
            DynamicCharactor respawnActor = DynamicCharactorMgr.GetInstance().FindCharactor(iRespawnActorID);

            if (null != respawnActor)
            {
                // The object is reactivated first, so the position change and the respawn event
                // act on an active object.
                respawnActor.transform.gameObject.SetActive(true);
                respawnActor.SetRoleRespwanPos(pos);
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACOTR_RESPAWN, respawnActor, null);
            }
        }

        /// <summary>
        /// Picks the notify delegate for skill damage. The first matching branch wins, and
        /// instant-type checks are interleaved with buff-type checks, so an effect whose
        /// InstantType is physical damage gets the instant delegate whatever its BuffType is. It
        /// returns null, without logging, when the data is missing or nothing matches.
        /// </summary>
        protected NotifyDamageProcesser _GetSkillDamageNotifyProcess(int iSourceID)
        {
            SkillEffectData skillEffectData;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(iSourceID, out skillEffectData))
            {
                return null;
            }

            if (EInstEffectType.EIET_PHYDAMAGE == skillEffectData.InstantType)
            {
                return new NotifyDamageProcesser(DirectADInstEffectCmd.NotifyProcess);
            }
            else if (EInstEffectType.EIET_SPLDAMAGE == skillEffectData.InstantType)
            {
                return new NotifyDamageProcesser(DirectAPInstEffectCmd.NotifyProcess);
            }
            else if (EBuffEffectType.EBET_PHYDAMAGE == skillEffectData.BuffType)
            {
                return new NotifyDamageProcesser(BuffADEffectCmd.NotifyProcess);
            }
            else if (EBuffEffectType.EBET_SPLDAMAGE == skillEffectData.BuffType)
            {
                return new NotifyDamageProcesser(BuffAPEffectCmd.NotifyProcess);
            }
            else if (EInstEffectType.EIET_RATIO_DAMAGE_PER_LAYER == skillEffectData.InstantType)
            {
                // EIET_RATIO_DAMAGE_PER_LAYER and EBET_HPPERCENT_DMG both map to
                // PercentDamageInstEffectCmd's notify step.
                return new NotifyDamageProcesser(PercentDamageInstEffectCmd.NotifyProcess);
            }
            else if (EInstEffectType.EIET_REDUCE_HP == skillEffectData.InstantType)
            {
                return new NotifyDamageProcesser(PercentDamageNewInstEffectCmd.NotifyProcess);
            }
            else if ((int)EInstEffectType.EIET_ATTRIBUTEDAMAGE == (int)(skillEffectData.InstantType))
            {
                return new NotifyDamageProcesser(AttributeDamageCmd.NotifyProcess);
            }
            else if ((int)EBuffEffectType.EBET_HPPERCENT_DMG == (int)(skillEffectData.BuffType))
            {
                return new NotifyDamageProcesser(PercentDamageInstEffectCmd.NotifyProcess);
            }

            return null;
        }
   
        /// <summary>
        /// Picks the damage delegate for skill and item sources with the same first-match order
        /// over a larger table. Missing effect data is logged. Both a miss and an unmatched type
        /// return null, which makes _ProcessDamage drop the request.
        /// </summary>
        protected DamagerProcesser _GetSkillProcess(int iSourceID)
        {
            SkillEffectData skillEffectData;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(iSourceID, out skillEffectData))
            {
                DevDebug.LogError(string.Format("Process skill damage failed {0}, fail to find data", iSourceID));
                return null;
            }

            if (EInstEffectType.EIET_PHYDAMAGE == skillEffectData.InstantType)
            {
                return new DamagerProcesser(DirectADInstEffectCmd.Process);
            }
            else if (EInstEffectType.EIET_SPLDAMAGE == skillEffectData.InstantType)
            {
                return new DamagerProcesser(DirectAPInstEffectCmd.Process);
            }
            else if (EInstEffectType.EIET_REALDAMAGE == skillEffectData.InstantType)
            {
                return new DamagerProcesser(RealDamageInstEffectCmd.Process);
            }
            else if (EBuffEffectType.EBET_PHYDAMAGE == skillEffectData.BuffType)
            {
                return new DamagerProcesser(BuffADEffectCmd.Process);
            }
            else if (EBuffEffectType.EBET_SPLDAMAGE == skillEffectData.BuffType)
            {
                return new DamagerProcesser(BuffAPEffectCmd.Process);
            }
            else if (EBuffEffectType.EBET_REALDAMAGE == skillEffectData.BuffType)
            {
                return new DamagerProcesser(BuffRealDamageCmd.Process);
            }
            else if (EInstEffectType.EIET_ADSORBLOSS == skillEffectData.InstantType)
            {
                // EIET_ADSORBLOSS and EBET_BACKWARD_DAMAGE share AbsorbInstEffectCmd.
                return new DamagerProcesser(AbsorbInstEffectCmd.Process);
            }
            else if (skillEffectData.BuffType == EBuffEffectType.EBET_BACKWARD_DAMAGE)
            {
                return new DamagerProcesser(AbsorbInstEffectCmd.Process);
            }
            else if ((int)EBuffEffectType.EBET_HPPERCENT_DMG == (int)skillEffectData.BuffType)
            {
                return new DamagerProcesser(PercentDamageInstEffectCmd.Process);
            }
            else if (skillEffectData.BuffType == EBuffEffectType.EBET_APPEAR_PROTECT)
            {
                return new DamagerProcesser(BuffShieldEffectCmd.Process);
            }
            else if (skillEffectData.InstantType == EInstEffectType.EIET_RATIO_DAMAGE_PER_LAYER)
            {
                return new DamagerProcesser(PercentDamageInstEffectCmd.Process);
            }
            else if (skillEffectData.InstantType == EInstEffectType.EIET_REDUCE_HP)
            {
                return new DamagerProcesser(PercentDamageNewInstEffectCmd.Process);
            }
            else if (skillEffectData.InstantType == EInstEffectType.EIET_DAMAGE_TRANSMIT)
            {
                return new DamagerProcesser(DamageTransmitInstCmd.Process);
            }
            else if (skillEffectData.InstantType == EInstEffectType.EIET_DAMAGE_ATTRIBUTE_AGAINST)
            {
                return new DamagerProcesser(AttributeAgainstInstCmd.Process);
            }
            else if ((int)EInstEffectType.EIET_ATTRIBUTEDAMAGE == (int)(skillEffectData.InstantType))
            {
                return new DamagerProcesser(AttributeDamageCmd.Process);
            }
            else if ((int)EInstEffectType.EIET_ROTATEDAMAGE == (int)(skillEffectData.InstantType))
            {
                return new DamagerProcesser(RotateDamageEffectCmd.Process);
            }
            else if ((int)EInstEffectType.EIET_TELEATTACKINST == (int)(skillEffectData.InstantType))
            {
                return new DamagerProcesser(TeleAttackEffectCmd.Process);
            }
            else if (skillEffectData.BuffType == EBuffEffectType.EBET_POISIONSEX)
            {
                return new DamagerProcesser(BuffPoisioneffectCmd.Process);
            }
            else if ((int)EInstEffectType.EIET_EYUBAOJUN == (int)(skillEffectData.InstantType))
            {
                return new DamagerProcesser(EyuBaojunInsEffectCmd21602.Process);
            }
            else if ((int)EBuffEffectType.EBET_YINGZHAODAN == (int)(skillEffectData.BuffType))
            {
                return new DamagerProcesser(BuffEffectCmd1006.Process);
            }
            else if ((int)EBuffEffectType.EBET_CACHE_DAMAGE == (int)(skillEffectData.BuffType))
            {
                return new DamagerProcesser(BuffEffectCmd1007.Process);
            }

            return null;
        }

        /// <summary>
        /// Computes a heal amount, sends it to the server, and applies it locally only in
        /// standalone simulation. healParam.healTarget is dereferenced at once, so it must not be
        /// null.
        /// </summary>
        private void _ProcessHeal(HealParam healParam)
        {
            // 目标状态检查
            if (!healParam.healTarget.Alive.Value)
            {
                return;
            }

            // 来源检查， 机器人和哨塔不能加血
            if (healParam.sourcetype == EACTORROLETYPE.AI
                || healParam.sourcetype == EACTORROLETYPE.TOWERS)
            {
                return;
            }

            
            // raiser may be null for the FIX_VALUE and MAX_HP_RATIO methods. The MAX_MP_RATIO and
            // MP_RATIO branches read from it and need it set.
            DynamicCharactor raiser = healParam.raiser;

            DynamicCharactor healTarget = healParam.healTarget;
            HealParam.HealType healType = healParam.healType;
            HealParam.HealMethod healMethod = healParam.healMethod;
            int changeValue = healParam.healValue;
            int healMaxValue = healParam.healMaxValue;
            int skillEffectId = healParam.skillEffectId;

            EACTORDATA curType = EACTORDATA.ACTOR_DATA_HP;
            EACTORDATA maxType = EACTORDATA.ACTOR_DATA_HP;
            switch (healType)
            {
                case HealParam.HealType.HP:
                    curType = EACTORDATA.ACTOR_DATA_HP;
                    maxType = EACTORDATA.ACTOR_DATA_MAXHP;
                    break;
                case HealParam.HealType.MP:
                    curType = EACTORDATA.ACTOR_DATA_MP;
                    maxType = EACTORDATA.ACTOR_DATA_MAXMP;
                    break;
                case HealParam.HealType.XP:
                    curType = EACTORDATA.ACTOR_DATA_XP;
                    maxType = EACTORDATA.ACTOR_DATA_MAX_XP;
                    break;
                default:
                    DevDebug.LogError("Heal type parameter is wrong.");
                    return;
            }


            // 计算方法
            int realHealValue = 0;
            int tempValue0 = 0;
            // Example: MAX_HP_RATIO with changeValue 15 and a max of 2000 gives 2000*15/100 = 300,
            // with integer division truncating. That branch reads maxType, so for an MP heal it
            // scales the target's max MP.
            if (healMethod == HealParam.HealMethod.FIX_VALUE)
            {
                realHealValue = changeValue;
            }
            else if (healMethod == HealParam.HealMethod.MAX_HP_RATIO)
            {
                healTarget.DynamicData.GetValue((int)maxType, out tempValue0);
                realHealValue = (tempValue0 * changeValue) / 100;
            }
            else if (healMethod == HealParam.HealMethod.MAX_MP_RATIO)
            {
                raiser.DynamicData.GetValue((int)EACTORDATA.ACTOR_DATA_MAXMP, out tempValue0);
                realHealValue = (tempValue0 * changeValue) / 100;
            }
            else if (healMethod == HealParam.HealMethod.MP_RATIO)
            {
                raiser.DynamicData.GetValue((int)EACTORDATA.ACTOR_DATA_MP, out tempValue0);
                realHealValue = (tempValue0 * changeValue) / 100;
            }
            else
            {
                DevDebug.LogError("Heal parameter is wrong." + healParam.skillEffectId);
                return;
            }


            // 治疗buff
            int healBuffAdd = 0;
            // Buff stage: the flat ACTOR_DATA_HEAL bonus plus HEALRATIO percent of the base
            // amount. Base 300 with HEAL 20 and HEALRATIO 10 gives 300 + 20 + 30 = 350.
            healTarget.DynamicData.GetValue((int)EACTORDATA.ACTOR_DATA_HEAL, out healBuffAdd);
            int healBuffAddRatio = 0;
            float rate2 = 0.0f;
            healTarget.DynamicData.GetValue((int)EACTORDATA.ACTOR_DATA_HEALRATIO, out healBuffAddRatio);
            rate2 = (float)healBuffAddRatio / 100.0f;
            int healDamageBuffAddTemp = (int)((float)realHealValue * rate2);
            realHealValue += healBuffAdd;
            realHealValue += healDamageBuffAddTemp;


            int healFinalBuffAddRatio = 0;
            float rate3 = 0.0f;
            healTarget.DynamicData.GetValue((int)EACTORDATA.ACTOR_DATA_FINALHEALRATIO, out healFinalBuffAddRatio);
            rate3 = (float)healFinalBuffAddRatio / 100.0f;
            // The final ratio scales the whole amount. FINALHEALRATIO 100 keeps 350, and 0 yields
            // 0, which stops at the zero check. The result is then capped by
            // healParam.healMaxValue.
            realHealValue = (int)((float)realHealValue * rate3);
            if (realHealValue > healMaxValue)
            {
                realHealValue = healMaxValue;
            }
                


            if (0 == realHealValue)
            {
                return;
            }

            int healValue = 0;
            int healMaxNumValue = 0;
            healTarget.DynamicData.GetValue((int)curType, out healValue);
            // When the target is its own owner, the max stat is recomputed before it is read, so
            // the full-value check uses the current maximum.
            if (healTarget.OwnerID == healTarget.InstanceID)
            {
                healTarget.DynamicData.ForceUpdateDecorate((int)maxType);
            }
            healTarget.DynamicData.GetValue((int)maxType, out healMaxNumValue);
            // A positive heal on a target already at full HP or MP is dropped. XP skips this
            // check.
            if (healValue >= healMaxNumValue && healType != HealParam.HealType.XP && realHealValue > 0)
            {
                return;
            }
            
            //吸血技能，都按三分之一计算吸血量
            SkillEffectData skillEffectData;
            if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(skillEffectId, out skillEffectData) && null != skillEffectData)
            {
                if (skillEffectData.VamNumType == SkillEffectDataDefine.EEffectVamNumType.EVNT_SKILL ||
                    skillEffectData.VamNumType == SkillEffectDataDefine.EEffectVamNumType.EVNT_AREA)
                {
                    // Vampire-number types divide by 3 with integer division, so 350 becomes 116.
                    // This happens after the cap.
                    realHealValue /= 3;
                }
            }

            // The layer multiplier is applied last, after the cap, so 116 with two layers becomes
            // 232 and can exceed healMaxValue.
            if (healParam.BuffLayerAdd > 1)
            {
                realHealValue *= healParam.BuffLayerAdd;
            }
            HealEventArg healArg = TEventArgs<HealEventArg>.AutoCreate() as HealEventArg;

            // Without a raiser, the raiser id and team keep whatever values the pooled args object
            // holds.
            if (null != healParam.raiser)
            {
                healArg.iRaiserID = raiser.InstanceID;
                healArg.iRaiserTeamID = raiser.TeamID;
            }

            healArg.iHealTargetID = healTarget.InstanceID;
            healArg.iHealTargetTeamID = healTarget.TeamID;
            healArg.eHealType = (int)healType;
            healArg.iSourceID = skillEffectId;
            healArg.iHealValue = realHealValue;

            // Ids are packed as short and the heal type as byte. Team and AI type come from the
            // raiser if there is one, otherwise from the target.
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)(xGameData.Net.LogicOpCode.UDP_EC_HEAL),
                new object[] { (short)healArg.iRaiserID, (short)healArg.iHealTargetID, (byte)healArg.eHealType, healArg.iHealValue,(int)healArg.iSourceID },
                null != raiser ? raiser.TeamID : healTarget.TeamID, null != raiser ? (int)raiser.AIType : (int)healTarget.AIType);

            int netSimulateType = (int)TSingleton<GameConfigMgr>.GetInstance().NetSimulateType;
            if (netSimulateType == (int)SystemConfigData.NetSimulateType.STANDALONE)
            {
                _NotifyHeal(healArg);
            }
        }

        /// <summary>
        /// Applies a heal locally by adding a delta clamped to the max. Example: HP 950, max 1000,
        /// heal 232 turns the delta into 50.
        /// </summary>
        private void _NotifyHeal(HealEventArg healArg)
        {
            DynamicCharactor healTarget = DynamicCharactorMgr.GetInstance().FindCharactor(healArg.iHealTargetID);
            if (null == healTarget)
            {
                return;
            }


            EACTORDATA curType = EACTORDATA.ACTOR_DATA_HP;
            EACTORDATA maxType = EACTORDATA.ACTOR_DATA_HP;
            HealParam.HealType healType = (HealParam.HealType)healArg.eHealType;
            switch (healType)
            {
                case HealParam.HealType.HP:
                    curType = EACTORDATA.ACTOR_DATA_HP;
                    maxType = EACTORDATA.ACTOR_DATA_MAXHP;
                    break;
                case HealParam.HealType.MP:
                    curType = EACTORDATA.ACTOR_DATA_MP;
                    maxType = EACTORDATA.ACTOR_DATA_MAXMP;
                    break;
                case HealParam.HealType.XP:
                    curType = EACTORDATA.ACTOR_DATA_XP;
                    maxType = EACTORDATA.ACTOR_DATA_MAX_XP;
                    break;
                default:
                    DevDebug.LogError("Heal type parameter is wrong.");
                    return;
            }


            int oldHealValue = 0;
            healTarget.DynamicData.GetValue((int)curType, out oldHealValue);


            int healMaxValue = 0;
            healTarget.DynamicData.GetValue((int)maxType, out healMaxValue);

            if (oldHealValue + healArg.iHealValue > healMaxValue)
            {
                healArg.iHealValue = healMaxValue - oldHealValue;
            }

            healTarget.DynamicData.ModifyCurrentValue((int)curType, (iCurrent) =>
            {
                return iCurrent + healArg.iHealValue;
            });

            // A zero delta raises no healed event.
            if (0 == healArg.iHealValue)
            {
                return;
            }

            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_HEALED, healTarget, healArg);
        }
    }
}
