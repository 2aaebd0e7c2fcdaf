/*
 * Decides whether a hero or summoner skill may be cast, picks its targets, and turns casts,
 * cancels and level-ups into local events or combat-protocol messages. The path depends on the
 * configured network simulation mode and on whether the fight is PVE or PVP. A cast normally goes
 * through RequestUseSkill, which validates with CheckCanUseSkill and sends a position sync and an
 * attack request; in client simulation it also runs _CmpReqUseSkill at once, while
 * OnServerNotifyUseSkill runs that same local step in server and local simulation. Cancels split
 * the same way into _CmpReqCancleSkill. Target gathering combines role-type bit masks with circle,
 * rotated-rectangle and sector tests on the XZ plane. All state is static and shared by every
 * caller.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.SelectTarget;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameData.Charactor;
using xGameData.Config;
using xGameData.Skill;
using xGameData.SkillEffect;
using xGameEngine.FX;
using xGameUtility;
using xGameUtility.Generic.DataComponet;
using xGameUtility.Helper;
using HeroSkillModel = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.HeroSkillModel;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using ESkillTargetSelectType = xGameData.Skill.SkillModelDefine.ESkillTargetSelectType;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill
{
    /// <summary>
    /// Every member is static, so the scratch lists, the cached calculator and the target fields
    /// below are shared by all callers; each method that uses a scratch list clears it before
    /// filling it.
    /// </summary>
    public class UseHeroSkillHelper
    {      
        #region 内存优化

        /// <summary>
        /// Decrement-by-one calculator built on the first ENERGY consume that finds a positive 2208
        /// value, then reused for every later decrement instead of allocating a new delegate each
        /// time.
        /// </summary>
        private static TCalulatorI1 akk;
        #endregion
        /// <summary>
        /// Role ids collected by AddServerHeroTestID, each stored at most once.
        /// </summary>
        static List<int> ServerHeroTestID = new List<int>();
        public static int testid = 0;
        /// <summary>
        /// Running counter for SkillIntanceID; it is pre-incremented before use, so the first
        /// locally simulated cast gets id 1.
        /// </summary>
        private static int m_iInstanceID = 0;
        /// <summary>
        /// Scratch list that SelectSkillTarget fills through FindActorInRange; cleared before each
        /// fill and again after the candidates are copied into the param.
        /// </summary>
        private static List<DynamicCharactor> m_tempList = new List<DynamicCharactor>();
        /// <summary>
        /// Main target chosen by SelectSkillTarget; reset to null at the start of each call, then
        /// taken from the pre-filled first target or from the context's current enemy.
        /// </summary>
        private static DynamicCharactor m_Targeter = null;
        /// <summary>
        /// Scratch list of auto-target candidates for SwitchAttackTarget; cleared before filling
        /// and on both exit paths after sorting.
        /// </summary>
        private static List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();

        public static bool IsServerHeroTestID(int roleid) {
            return true;
        }

        public static void AddServerHeroTestID(int roleid) {
            // Contains is a linear scan, so adding stays cheap only while the list is short;
            // repeated ids are ignored.
            if (!ServerHeroTestID.Contains(roleid)) {
                ServerHeroTestID.Add(roleid);
            }
        }

        /// <summary>
        /// Result of CheckCanUseSkill. That method returns only CanUse, NoTarget, WrongTargetType,
        /// DistanceNotEnough, WrongActorState or Default_Error, and RequestUseSkill treats anything
        /// but CanUse as a refusal.
        /// </summary>
        public enum UseSkillCheck
        {
            /// <summary>
            /// CanUse is the first member and so equals 0; Correct, Other and StateLimit reuse the
            /// values of CanUse, Default_Error and WrongActorState, so a comparison through either
            /// spelling gives the same result.
            /// </summary>
            CanUse,
            NoTarget,
            WrongTargetType,
            DistanceNotEnough,
            WrongActorState,
            NoVisible,
            Default_Error,
            /// <summary>
            /// The spellings the skill buttons use, and the cooldown and mana failures they show.
            /// </summary>
            Correct = CanUse,
            Other = Default_Error,
            StateLimit = WrongActorState,
            CD_NO,
            MP_NO,
            MP_NO_ENOUGH,
        }

        /// <summary>
        /// Ids strictly between 1000 and 10000 are treated as non-hero skills and looked up in
        /// UserData rather than on the actor. For example 1001 and 9999 give false, while 1000,
        /// 10000 and any negative id give true.
        /// </summary>
        public static bool IsHeroSkill(int iSkillID)
        {
            if (iSkillID > 1000 && iSkillID < 10000)
                return false;

            return true;
        }

        // 取消技能
        public static bool RequestCancleSkill(DynamicCharactor caller, int skillID,bool forcerelease = false)
        {
            // Cancels a running skill. A null caller, a missing model, a failed state check or a
            // release type other than Movement or KeepRunning yields false. Otherwise it returns
            // true, and in a simulate mode that is neither client nor server it sends nothing.
            if (caller == null)
                return false;

            var skillmodel = caller.GetSkillModelBySkillID(skillID);
            if (skillmodel == null)
                return false;

            bool cansetstate = false;

            // forcerelease skips the caster-state gate; without it, state 3008 must be readable
            // and true, so an unreadable state also blocks the cancel.
            if (false == forcerelease)
            {
                if (false == caller.GetState(3008, out cansetstate) || false == cansetstate)
                {
                    return false;
                }
            }
         
            // Only Movement and KeepRunning skills can be cancelled; instant releases return false
            // here.
            if (skillmodel.Model.ReleaseType != SkillModelDefine.ESkillReleaseType.Movement && skillmodel.Model.ReleaseType != SkillModelDefine.ESkillReleaseType.KeepRunning)
                return false;

            // In client simulation the cancel is resolved locally at once and nothing is sent to
            // the server.
            if (TSingleton<GameConfigMgr>.GetInstance().NetSimulateType == SystemConfigData.NetSimulateType.CLIENT_SIMULATE)
            {
                _CmpReqCancleSkill(caller, skillID);
            }
            else if (TSingleton<GameConfigMgr>.GetInstance().NetSimulateType == SystemConfigData.NetSimulateType.SERVER_SIMULATE)
            {
                //这里确认发送信息给服务器
                if (caller.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() ||
                    caller.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID())
                {
                    // For the locally controlled hero or its master, the deactivation effects run
                    // before the server answers. If every deactivation effect succeeds, this call
                    // sets IsCanCancel to false, which makes the check below send the cancel
                    // request.
                    PvpInvokeDeactiveEffect(skillmodel, caller);
                }

                // The cancel request is the normal attack request with every position field zeroed
                // and a trailing flag of 1.
                if (false == skillmodel.IsCanCancel.Value)
                {
                    
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(
                        (short) ePvpProtocol.PvpSkillAttackRequest, new object[]
                        {
                            caller.InstanceID,
                            skillID,
                            0,
                            0,
                            0,
                            0,
                            0f,
                            0f,
                            0f,
                            0f,
                            1, 
                        }, caller.TeamID, (int) caller.AIType);

                    // This check compares the master id with the caller's OwnerID, unlike the
                    // check above, which compares it with the caller's InstanceID.
                    if (TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == caller.OwnerID ||
                        TSingleton<LevelInfoManager>
                            .GetInstance().GetMainHeroID() == caller.InstanceID)
                    {
                        // Also reports a skill operation with flag 0x01; the current enemy id is
                        // sent as a 16-bit short, or 0 when there is no enemy.
                        TSingleton<NetManager>.GetInstance().
                            SendToServerCombatProtcol((short) ePvpProtocol.PvpSkillOperation, new object[]
                            {
                                skillID,
                                (short) (caller.CurrentEnemy == null ? 0 : caller.CurrentEnemy.InstanceID),
                                (byte) 0x01
                            }, caller.TeamID, 1);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Index-based cancel that is stricter than RequestCancleSkill: only Movement skills pass,
        /// KeepRunning ones are refused here. It never forces the release, so the state 3008 gate
        /// still applies.
        /// </summary>
        public static bool RequestCancleSkillByIndex(DynamicCharactor caller, int index)
        {
            if (caller == null)
                return false;

            var skill = caller.GetSkillModelByIndex(index);
            if (skill == null)
                return false;

            if (skill.Model.ReleaseType != SkillModelDefine.ESkillReleaseType.Movement)
                return false;

            return RequestCancleSkill(caller, skill.ID);
        }

        // 客户端请求服务器获得技能结果
        // 角色对象 
        // 技能ID
        // 目标点位置        
        public static bool RequestUseBossSkill(int skillID,SkillParam param)
        {
            // Sends a boss cast straight to the server without any usability check or local
            // simulation. It returns true once the message is queued, and false only for a missing
            // param or raiser.
            if (param == null)
                return false;

            if (param.raiser == null)
                return false;

            // Targets the raiser's current enemy, or 0 when it has none.
            var targetid = param.raiser.CurrentEnemy == null ? 0 : param.raiser.CurrentEnemy.InstanceID;

            // Cast position goes out truncated to int, while the target point stays float; the
            // direction is the yaw of CRotation, not of Skilltransform as in RequestUseSkill.
            TSingleton<NetManager>.GetInstance().
                SendToServerCombatProtcol((short) ePvpProtocol.PvpSkillAttackRequest, new object[]
                {
                    param.raiser.InstanceID, //caster

					skillID, 					// action
					(int) param.loc.x, // x
					(int) param.loc.y, // y
					(int) param.loc.z, // z

					targetid, 					// target id	
					param.Targetloc.x, 			// target point x
					param.Targetloc.y, 			// target point y
					param.Targetloc.z,			// target point z
					param.raiser.CRotation.eulerAngles.y, //direction

					0,
                }, param.raiser.TeamID,(int)param.raiser.AIType);

            return true;
        }

        /// <summary>
        /// Main cast entry. It resolves the raiser, validates the skill, adjusts the target point
        /// for light skills, syncs position and sends the attack request. In client simulation it
        /// also runs the cast locally; in other modes it returns true after sending and leaves the
        /// local run to OnServerNotifyUseSkill.
        /// </summary>
        public static bool RequestUseSkill(int callerTeamID, int skillID, SkillParam param)
        {
            if (param == null)
                return false;
            
            // Non-hero skills ignore any raiser passed in: the caster becomes the active hero of
            // callerTeamID, and a negative id or a lookup miss aborts.
            var bisHeroSkill = IsHeroSkill(skillID);

            UseSkillArgs args = TEventArgs<UseSkillArgs>.AutoCreate();
            args.SkilID = skillID;

            if (!bisHeroSkill)
            {
                var curheroid = TSingleton<LevelInfoManager>.GetInstance().GetTeamActiveHeroID(callerTeamID);
                if (curheroid < 0)
                {
                    return false;
                }

                param.raiser = DynamicCharactorMgr.GetInstance().FindCharactor(curheroid);
                if (null == param.raiser)
                    return false;
            }
            else
            {
                if (param.raiser == null)
                {
                    return false;
                }
            }

            // In PVE the source type may become the negated skill id when _CheckSkillCri rolls a
            // critical; in PVP it is always the plain id.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                param.SkillSourceType = _CheckSkillCri(param.raiser, skillID);
            }
            else
            {
                param.SkillSourceType = skillID;
            }

            // Build Up params 
            param.SkillID = args.SkilID;

            // 还有CD职业以及等级的限制
            HeroSkillModel skill = param.raiser.GetSkillModelBySkillID(args.SkilID);

            if (skill == null || skill.Model == null)
                return false;

            
            // CheckCanUseSkill is called with autouseskill left true, so a failing target or
            // distance check may already have retargeted the main hero or requested an action
            // change. ForceRelease bypasses the whole result.
            if (UseHeroSkillHelper.CheckCanUseSkill(args.SkilID, param.raiser) != UseSkillCheck.CanUse && !param.ForceRelease)
            {
                // A cancellable KeepRunning skill that has been running longer than 0.5 s is
                // stopped and cancelled when pressed again while the check fails, so a second
                // press acts as a toggle. Below that time the press is simply refused.
                if (skill != null && skill.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.KeepRunning && skill.IsCanCancel.Value)
                {
                    if (skill.ReleasingTime > 0.5f)
                    {
                        skill.IsRunning.Value = false;
                        RequestCancleSkill(param.raiser,args.SkilID);
                    }
                }
                return false;
            }

            // Passing the check restarts the release timer of a KeepRunning skill, which the
            // toggle above measures against 0.5 s.
            if (skill.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.KeepRunning)
            {
                skill.ReleasingTime = 0;
            }

            // 如果技能时光线,重新校准目标点
            if (skill != null && skill.Model.OprationType == SkillModelDefine.ESkillOperationType.RELEASE_ADJUST_LIGHT && param.raiser.Skilltransform != null)
            {
                //设置方向
                if (Vector3.Distance(param.raiser.Skilltransform.position, param.raiser.transform.position) >
                    skill.LevelModel.MaxDistance*1.4f)
                {
                    // If the aim indicator is more than 1.4 times MaxDistance from the caster, the
                    // point is pulled to MaxDistance straight ahead. For example, with MaxDistance
                    // 10 an indicator 15 away (more than 14) yields a point 10 units forward; one
                    // 12 away is used as it is.
                    param.Targetloc = param.raiser.transform.position + param.raiser.transform.forward*skill.LevelModel.MaxDistance;
                }
                else
                {
                    param.Targetloc = param.raiser.Skilltransform.position;
                }
                // The target height is capped at 0.1, so a point above ground is flattened while
                // lower values are kept.
                if (param.Targetloc.y>0.1f)
                {
                    param.Targetloc.y = 0.1f;
                }
                
            }
          
            // The position sync is sent before the attack request so the server resolves the skill
            // from the current position. Only x, z and yaw are sent.
            TSingleton<NetManager>.GetInstance().
                SendToServerCombatProtcol((short)ePvpProtocol.SynPos, new object[]
                {
                    param.raiser.InstanceID,
                    param.raiser.transform.position.x,
                    param.raiser.transform.position.z,//对战中y=0，不用位置和角度发给服务器
                    param.raiser.CRotation.eulerAngles.y,
                    (byte)0x01
                }, param.raiser.TeamID, (int)param.raiser.AIType);
            // Target id defaults to the current enemy, or 0 when none is set.
            int targetid = param.raiser.CurrentEnemy == null ? 0 : param.raiser.CurrentEnemy.InstanceID;
            //如果文脉召唤兽目标是塔
            if (skill.index == 4 && CharactorHelper.IsValid(param.raiser.CurrentTransmits))
            {
                // For the skill in slot 4, a valid CurrentTransmits actor replaces the enemy as
                // the target.
                targetid = param.raiser.CurrentTransmits.InstanceID;
            }
            
            // Direction here is the aim indicator's yaw. The message goes to callerTeamID, which
            // for non-hero skills may differ from the raiser's own team field used in the sync
            // above.
            TSingleton<NetManager>.GetInstance().
                SendToServerCombatProtcol((short) ePvpProtocol.PvpSkillAttackRequest, new object[]
                {
                    param.raiser.InstanceID, //caster

					skillID, 					// action
					(int)param.loc.x, // x
					(int)param.loc.y, // y
					(int)param.loc.z, // z

					targetid, 					// target id	
					param.Targetloc.x, 			// target point x
					param.Targetloc.y, 			// target point y
					param.Targetloc.z,			// target point z
					param.raiser.Skilltransform.rotation.eulerAngles.y, //direction

                    0,
                }, callerTeamID,(int)param.raiser.AIType);
            //绕过服务器测试命令
            if (TSingleton<GameConfigMgr>.GetInstance().NetSimulateType == SystemConfigData.NetSimulateType.CLIENT_SIMULATE)
            {
                // The caster turns to the indicator's yaw only when that rotation is not identity,
                // the skill is not direction- or target-adjusted, and state 3022 reads true.
                if (param.raiser.Skilltransform.rotation != Quaternion.identity && skill.Model.OprationType != SkillModelDefine.ESkillOperationType.RELEASE_ADJUST_DIRECTION && skill.Model.OprationType != SkillModelDefine.ESkillOperationType.RELEASE_ADJUST_TARGET)
                {
                    bool canplaymove = false;
                    param.raiser.GetState(3022, out canplaymove);
                    if (canplaymove)
                        param.raiser.RotateMove(Quaternion.Euler(0, param.raiser.Skilltransform.rotation.eulerAngles.y, 0), true);
                }


                // Each locally simulated cast gets a fresh instance id before the events fire.
                param.SkillIntanceID = ++m_iInstanceID;
                return _CmpReqUseSkill(callerTeamID,skillID,param);
            }

            // Outside client simulation, true means only that the request was sent.
            return true;
        }

        
        public static bool RequestUseSummonerEffect(int index,int Skilleffctid, SkillParam param)
        {
            // Index 1 invokes a single skill effect in PVE mode straight from the param, after
            // checking that its data exists; the lookup failure is logged with the id.
            if(index == 1)
            {
                SkillEffectData data;
                if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(Skilleffctid, out data))
                {
                    DevDebug.LogError(string.Format("Invoke RequestUseSummonerEffect {0} fail to find data ", Skilleffctid));
                    return false;
                }

                return TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffectPVE(Skilleffctid, param);
            }
            else if (index == 2)//唤魔师合体技能
            {
                // Index 2 treats the id as a skill id, so param.raiser must already be set for the
                // model lookup and for the team filter below.
                HeroSkillModel model = GetSkillModel(Skilleffctid, param.raiser);
                if (model == null)
                    return false;
                //找到我方二级招魂阵
                List<DynamicCharactor> callSoulList = new List<DynamicCharactor>();
                // Collects every LEVEL2 actor on the raiser's team; the first valid one then
                // supplies the target point.
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun(actor =>
                {
                    if (actor.TeamID != param.raiser.TeamID)
                        return false;
                    if (actor.staticData.RoleType != EACTORROLETYPE.LEVEL2)
                        return false;
                    return true;
                },callSoulList);
                // If no entry is valid, Targetloc keeps whatever value the caller supplied.
                for(int i = 0;i< callSoulList.Count; i++)
                {
                    if (CharactorHelper.IsValid(callSoulList[i]))
                    {
                        param.Targetloc = callSoulList[i].transform.position;
                        break;
                    }
                }
                 // The combined skill then follows the normal cast path, with the raiser's team as
                 // the caller team.
                 return RequestUseSkill(param.raiser.TeamID,Skilleffctid, param);
            }
            // Any index other than 1 or 2 does nothing.
            return false;

        }

        internal static bool OnServerNotifyUseSkill(int callerTeamID, int skillID, SkillParam param)
        {
            // Server and local simulation run the cast locally when notified. Client simulation
            // returns false because RequestUseSkill has already run it.
            if (TSingleton<GameConfigMgr>.GetInstance().NetSimulateType == SystemConfigData.NetSimulateType.SERVER_SIMULATE)
            {
                var heroid = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
                return _CmpReqUseSkill(callerTeamID, skillID, param);
            }
            else if (TSingleton<GameConfigMgr>.GetInstance().NetSimulateType == SystemConfigData.NetSimulateType.LOCAL_SIMULATE)
            {
                return _CmpReqUseSkill(callerTeamID, skillID, param);
            }

            return false;
        }

        /// <summary>
        /// Runs the local cancel whatever the simulation mode; only a null caller returns false.
        /// </summary>
        internal static bool OnServerNotifyCancleSkill(DynamicCharactor caller,int iSkillID)
        {
            if (caller == null)
                return false;

            _CmpReqCancleSkill(caller, iSkillID);

            return true;
        }


        /// <summary>
        /// Hero skills come from the actor's own models and non-hero skills from UserData, so for a
        /// non-hero id the actor is not read and may be null.
        /// </summary>
        public static HeroSkillModel GetSkillModel(int iSkillID, DynamicCharactor actor)
        {
            HeroSkillModel skill = null;
            var bisHeroSkill = IsHeroSkill(iSkillID);
            if (bisHeroSkill)
            {
                skill = actor.GetSkillModelBySkillID(iSkillID);
            }
            else
            {
                skill = TSingleton<UserData>.GetInstance().GetSkillModel(iSkillID);
            }

            return skill;
        }

        /// <summary>
        /// Runs the checks in a fixed order and returns at the first failure: model and level data,
        /// IsCanUse, around-target presence, cooldown or charge, hero-only caster state, state
        /// checkers, both consumptions, then target, distance and target state for target-adjusted
        /// skills, and finally the caster's FSM. When autouseskill is true, the target and distance
        /// failures may also retarget or move the main hero. skillcanmove is not read here.
        /// </summary>
        public static UseSkillCheck CheckCanUseSkill(int iSkillID, DynamicCharactor actor, bool autouseskill = true,bool skillcanmove = true)
        {
            if (actor == null)
                return UseSkillCheck.Default_Error;

            // A null actor already returned above, so the lookup below always has an actor for
            // hero ids.
            var skill = GetSkillModel(iSkillID, actor);
            if (skill == null)
                return UseSkillCheck.Default_Error;

            if (skill.LevelModel == null)
            {
                return UseSkillCheck.Default_Error;
            }

            // IsCanUse is a switch held on the skill model; when it is false the skill is refused
            // before any other check.
            if (skill.IsCanUse.Value == false)
                return UseSkillCheck.Default_Error;

            SkillParam param = SkillParam.AutoCreate();
            param.raiser = actor;

            // AroundTarget skills need at least one target around them, as reported by
            // AroundHaveTarget.
            if (skill.Model.ReleaseType == SkillModelDefine.ESkillReleaseType.AroundTarget)
            {
                if (skill.AroundHaveTarget() == false)
                {
                    return UseSkillCheck.Default_Error;
                }
            }

            // Dynamic value 2208 decides whether a skill whose CurReleaseTime is zero or less may
            // still be cast; when the read fails it stays 0.
            int skillchagetime = 0;
            actor.DynamicData.GetValue(2208, out skillchagetime);
            //检查CD 如果有技能可充电处理
            if(skill.CurReleaseTime.Value <=0)
            {

                // With CurReleaseTime at or below zero, the skill passes only if cdTime is zero or
                // less and the 2208 value is positive. For example, cdTime 0 with a 2208 value of
                // 2 passes, and cdTime 3 fails whatever that value is.
                if(skill.cdTime > 0 || skillchagetime <= 0)
                {
                    return UseSkillCheck.Default_Error;
                }
               
            }

            // Non-hero skills stop here with CanUse, so caster state, consumption, range and FSM
            // checks apply only to hero skills.
            var bisHeroSkill = IsHeroSkill(skill.ID);
            if (bisHeroSkill == false)
                return UseSkillCheck.CanUse;

            // 检查状态
            if (actor == null)
            {
                throw new ArgumentNullException("CheckCanUseSkill failed invalid actor param");
            }

            // A dead caster is refused before any state lookup.
            if (!actor.Alive.Value)
                return UseSkillCheck.Default_Error;

            bool bcanset = true;
            // State 3008 must both be readable and true; the local param was just created, so only
            // an unreadable state blocks at this step.
            if (!actor.GetState(3008, out bcanset) && param.ForceRelease == false)
            {
                return UseSkillCheck.Default_Error;
            }

            if (!bcanset)
            {
                return UseSkillCheck.Default_Error;
            }

            bool checkpassed = true;
            bool state= true;
            int idx = 0;
            // Each listed state id is checked only when GetState reads it: STATE_SHOULD_TRUE needs
            // every readable state true, STATE_SHOULD_FALSE needs them all false, and unreadable
            // ids are skipped. Any other checker type lets every state pass.
            for (idx = 0; idx < skill.Model.m_listSkillUseStateChecker.Count; idx++)
            {
                if (actor.GetState(skill.Model.m_listSkillUseStateChecker[idx], out state))
                {
                    if (skill.Model.UseStateCheckerType == SkillModelDefine.StateCheckerType.STATE_SHOULD_TRUE)
                    {
                        if (!state)
                        {
                            checkpassed = false;
                            break;
                        }
                    }
                    else if (skill.Model.UseStateCheckerType == SkillModelDefine.StateCheckerType.STATE_SHOULD_FALSE)
                    {
                        if (state)
                        {
                            checkpassed = false;
                            break;
                        }
                    }
                }
            }

            // This is the only place that reports WrongActorState; the 3008 failures above report
            // Default_Error.
            if (!checkpassed)
            {
                return UseSkillCheck.WrongActorState;
            }

            // 检查技能消耗
            var levelModel = skill.LevelModel;
            if (levelModel == null)
            {
                return UseSkillCheck.Default_Error;
            }

            // Both consumption slots must pass; nothing is deducted here, that happens later in
            // CmplAfterUseSkill.
            bool cansetconsume = _CheckSkillCanUse(levelModel.ConsumClass1, levelModel.ConsumType1,
                levelModel.ConsumValue1, actor);
            if (!cansetconsume)
            {
                return UseSkillCheck.Default_Error;
            }

            cansetconsume = _CheckSkillCanUse(levelModel.ConsumClass2, levelModel.ConsumType2,
                levelModel.ConsumValue2, actor);
            if (!cansetconsume)
            {
                return UseSkillCheck.Default_Error;
            }


            // 检查施法范围
            if (skill.Model.OprationType == SkillModelDefine.ESkillOperationType.RELEASE_ADJUST_TARGET)
            {
                //检查目标
                if (actor.CurrentEnemy == null)
                {
                    // With no enemy, auto-lock may pick one. When AttackStateType is 0, NoTarget
                    // is still returned even if a target was just found, so a later call is needed
                    // to continue.
                    if (autouseskill)
                    {
                        // 自动锁定目标
                        AutoUseskillToTarget(UseSkillCheck.NoTarget, skill.index, actor,false);
                    }
                    if (DefaultSettingDefine.AttackStateType == 0 || actor.CurrentEnemy == null)
                    {
                        return UseSkillCheck.NoTarget;
                    }
                        
                }

                // The enemy's role type must be in the skill's enemy mask; auto-lock may swap to a
                // matching enemy, and the check is repeated afterwards.
                if (!CheckAffectRoleType(actor.CurrentEnemy.staticData.RoleType, skill.Model.EnemyTagetMask))
                {
                    if (autouseskill)
                    {
                        // 自动锁定目标
                        AutoUseskillToTarget(UseSkillCheck.WrongTargetType, skill.index, actor,false);
                    }
                    if (DefaultSettingDefine.AttackStateType == 0 || actor.CurrentEnemy == null || !CheckAffectRoleType(actor.CurrentEnemy.staticData.RoleType, skill.Model.EnemyTagetMask))
                    {
                        return UseSkillCheck.WrongTargetType;
                    }
                }
                //检查距离
                if (skill.LevelModel == null)
                    return UseSkillCheck.Default_Error;


                // Bonus range comes from dynamic property 2711 plus the slot index, and is read
                // only while that id stays below 2714, so only slots 2 and lower get a bonus.
                var distpropid = 2711 + skill.index;
                var moredist = 0f;

                if (distpropid < 2714)
                {
                    int intdata = 0;
                    // The stored value is in thousandths, so 1500 adds 1.5 to MaxDistance.
                    if (actor.DynamicData.GetValue(distpropid,out intdata))
                        moredist = intdata/1000.0f;
                }

                // Horizontal distance with both collider radii, tested against MaxDistance plus
                // the bonus; on failure the main hero may be sent toward the target, but the
                // result is still DistanceNotEnough.
                if (!xGameObjectUtility.DistanceInScopeWithOutHigh(actor.transform.position, actor.colliderRaidus,
                    actor.CurrentEnemy.transform.position, actor.CurrentEnemy.colliderRaidus, skill.LevelModel.MaxDistance + moredist))
                {
                    if (autouseskill)
                    {
                        AutoUseskillToTarget(UseSkillCheck.DistanceNotEnough, skill.index, actor, false);
                    }
                    return UseSkillCheck.DistanceNotEnough;
                }
                // 检查目标状态
                bool cansetState = false;
                // The target must expose state 3011 as readable and true, otherwise Default_Error.
                if (!actor.CurrentEnemy.GetState(3011, out cansetState) ||
                    !cansetState)
                {
                    return UseSkillCheck.Default_Error;
                }
            }

            // 自定义的检查条件
            cansetconsume = _CheckActorCanUse(actor, iSkillID);
            // Last gate: the caster's FSM, which refuses while this skill's own state is already
            // current.
            if (cansetconsume)
                return UseSkillCheck.CanUse;

            return UseSkillCheck.Default_Error;
        }

        // 需要在CheckSkillCanUse返回可使用时方可使用
        // 设置目标位置，执行位移
        public static void SetSkillTargetAndMove(DynamicCharactor actor, HeroSkillModel model, bool skillcanmove)
        {
            // Intended to run after a successful check. Only skills that
            // SelectTargetHelper.IsInsSkill reports, with skillcanmove set, act: they hand off to
            // AutoUseskillToTarget with a minimum reach of 7.
            if (model == null || actor == null)
                return;
            
            if (SelectTargetHelper.IsInsSkill(model.ID))
            {
                if (skillcanmove)
                {
                    // An existing enemy is treated as out of range, so an action change is
                    // requested; without one, a new target is searched for.
                    AutoUseskillToTarget(actor.CurrentEnemy != null ? UseSkillCheck.DistanceNotEnough : UseSkillCheck.NoTarget, model.index, actor, false, 7f);
                }
            }
        }
        /// <summary>
        /// Instance id of the last auto-chosen or dead target; SwitchAttackTarget skips this actor
        /// when isauto is true.
        /// </summary>
        static int m_CurTargeter = 0;
		public static void SetDeadTarget(int targetID)
		{
		    m_CurTargeter = targetID;
		}
        /// <summary>
        /// Only the main hero is handled. DistanceNotEnough requests an action change to status 6
        /// plus the slot index, so slot 2 requests 8. NoTarget and WrongTargetType run the
        /// auto-lock search, and any other type returns true having done nothing.
        /// </summary>
        public static bool AutoUseskillToTarget(UseSkillCheck type,int index,DynamicCharactor actor,bool isauto,float mindis = 0) {
            //非主英雄不用自动选人
            if (actor.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                return false;
            if (type == UseSkillCheck.DistanceNotEnough) {
                ChangeActionArgs e = TEventArgs<ChangeActionArgs>.AutoCreate();
                e.actionStatus = 6 + index;
                e.operationt_changesource = global::selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM.OperationTypeSource.OTS_PUSHATTACKBUTTON;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, actor, e);
            }
            else if(type == UseSkillCheck.NoTarget || type == UseSkillCheck.WrongTargetType){
				// When auto-locking heroes is turned off in the settings, no search is made and
				// the result is false.
				if (DefaultSettingDefine.IsAutoLockHero == false)
				{
					return false;
				}
				var oldtarget = actor.CurrentEnemy;
                
                // Role types are tried in priority order: hero, elite minion, minion, then LEVEL1.
                // Once one call sets a living enemy that fits the skill mask, the later calls
                // return early and keep it.
                SwitchAttackTarget(EACTORROLETYPE.HERO, index, actor,isauto, mindis);
                SwitchAttackTarget(EACTORROLETYPE.ELITE_MINION_SOLDIER, index, actor, isauto, mindis);
                SwitchAttackTarget(EACTORROLETYPE.MINION_SOLDIER, index, actor,isauto, mindis);
                SwitchAttackTarget(EACTORROLETYPE.LEVEL1, index, actor,isauto, mindis);
				// Success needs a living enemy that differs from the one before the search;
				// keeping the same enemy counts as failure.
				if (actor.CurrentEnemy != null && actor.CurrentEnemy.Alive.Value && oldtarget != actor.CurrentEnemy)
				{
				    ChangeActionArgs e = TEventArgs<ChangeActionArgs>.AutoCreate();
				    e.actionStatus = 6 + index;
				    e.operationt_changesource = global::selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM.OperationTypeSource.OTS_PUSHATTACKBUTTON;
				    TSingleton<LevelEventManager>.GetInstance()
				        .RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, actor, e);
					// The new enemy is remembered, so later automatic searches with isauto set
					// will skip it.
					m_CurTargeter = actor.CurrentEnemy.InstanceID;

                } else
                {
					return false;
                } 
            }
            return true;
        }
        //自动选择技能周边的人
		public static bool SwitchAttackTarget(EACTORROLETYPE roleType,int index,DynamicCharactor actor, bool isauto,float mindis = 0)
        {
            // Picks the nearest suitable enemy of one role type for the skill in slot index and
            // makes it the current enemy. It returns true only when ChangeCurrentEnemy accepts the
            // new enemy.
            if (actor == null)
                return false;
            bool canautoswitch = false;
            // State 3024 must read true; an unreadable state leaves the flag false and blocks
            // switching.
            actor.GetState(3024, out canautoswitch);
            if (!canautoswitch)
                return false;

            // Stored in a shared field so the filter lambda below can read the slot's target mask
            // and range.
            m_CurSkillModel = actor.GetSkillModelByIndex(index);
            // A living enemy is kept when it already fits the skill's mask, or when the slot has
            // no skill model at all.
            if (actor.CurrentEnemy != null && actor.CurrentEnemy.Alive.Value)
            {
                if (m_CurSkillModel != null)
                {
                    if (CheckAffectRoleType(actor.CurrentEnemy.staticData.RoleType, m_CurSkillModel.Model.EnemyTagetMask))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            // Candidates must be on another team, alive, have VisibleMask 0, match roleType and
            // the skill mask, and be in range; the last auto-target is excluded only when isauto
            // is true.
            m_listTmp.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((charactor =>
            {
                if (charactor.TeamID == actor.TeamID)
                    return false;
                if (charactor.InstanceID == m_CurTargeter)
                {
                    if (isauto)
                        return false;
                }
                if (charactor.staticData.RoleType != roleType)
                    return false;

                if (!charactor.Alive.Value)
                    return false;
                if (charactor.VisibleMask != 0)
                    return false;


                // A negative index skips the mask test.
                if (index >=0 && !CheckAffectRoleType(charactor.staticData.RoleType, m_CurSkillModel.Model.EnemyTagetMask))
                {
                    return false;
                }
                // When AttackStateType is 1, the range is the skill's MaxDistance (or the
                // character's AttackRange without level data), raised to at least mindis, then
                // shrunk to 90 percent with collider radii included. For example, MaxDistance 6
                // and mindis 7 give 6.3.
                if (DefaultSettingDefine.AttackStateType == 1)
                {
                    float attkdst = ((CharactorData)actor.staticData).AttackRange;
                    if (m_CurSkillModel.LevelModel != null)
                    {
                        attkdst = m_CurSkillModel.LevelModel.MaxDistance;
                    }
                    attkdst = Math.Max(mindis, attkdst);
                    if (!xGameObjectUtility.DistanceInScopeWithOutHigh(actor.transform.position, actor.colliderRaidus,
                        charactor.transform.position, charactor.colliderRaidus, attkdst * 0.9f))
                    {
                        return false;
                    }
                }
                else
                {
                    // Otherwise the plain centre-to-centre distance must not exceed the
                    // character's SelectTargetRange.
                    if (Vector3.Distance(actor.transform.position,charactor.transform.position) > ((CharactorData)actor.staticData).SelectTargetRange)
                    {
                        return false;
                    }
                }
            
                return true;
            }),m_listTmp);

            // Sorted by distance to the actor, nearest first, and only the first entry is offered.
            m_listTmp.Sort(((actor1, actor2) =>
            {
                var disttmp1 = Vector3.Distance(actor1.transform.position, actor.transform.position);
                var disttmp2 = Vector3.Distance(actor2.transform.position, actor.transform.position);
                return disttmp1.CompareTo(disttmp2);
            }));
            if (m_listTmp.Count > 0  && actor.ChangeCurrentEnemy(m_listTmp[0], false, false))
            {
                m_listTmp.Clear();
                return true;
            }
            m_listTmp.Clear();
            return false;
        }

        /// <summary>
        /// Starts a KeepRunning skill, and only that release type. PVE deducts the cost locally at
        /// once. In PVP only the main hero sends a skill operation with flag 0x02, and other actors
        /// return true with nothing sent.
        /// </summary>
        public static bool StartUseSkill(int iSkillID, DynamicCharactor actor)
        {
            if (actor == null)
                return false;

            var skill = GetSkillModel(iSkillID, actor);
            if (skill == null)
                return false;

            if (skill.Model.ReleaseType != SkillModelDefine.ESkillReleaseType.KeepRunning)
                return false;

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                CmplAfterUseSkill(skill.ID, actor);
            }
            else
            {
                if (TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() == actor.InstanceID)
                {
                    TSingleton<NetManager>.GetInstance()
                    .
                    SendToServerCombatProtcol((short) ePvpProtocol.PvpSkillOperation, new object[]
                    {
                        skill.ID,
                        (short) (actor.CurrentEnemy == null ? 0 : actor.CurrentEnemy.InstanceID),
                        (byte) 0x02
                    }, actor.TeamID, 1);
                }
            }

            return true;
        }

        /// <summary>
        /// Applies the effects of a successful cast: the model's UseSkill, then, for hero skills
        /// only, both consumption slots. It returns false when a slot fails, which happens only
        /// when ModifyCurrentValue reports failure for an ENERGY deduction.
        /// </summary>
        public static bool CmplAfterUseSkill(int iSkillID, DynamicCharactor actor)
        {
            if (actor == null)
                return false;

            var skill = GetSkillModel(iSkillID, actor);
            if (skill == null)
                return false;
            skill.UseSkill();
            var bisHeroSkill = IsHeroSkill(skill.ID);
            if (bisHeroSkill == false)
                return true;

            if (actor == null)
                return false;

            var levelModel = skill.LevelModel;
            if (levelModel == null)
                return false;
            // Slots are deducted in order, so when slot 2 fails, slot 1 has already been paid.
            if (!_SetSkillConsume(levelModel.ConsumClass1, levelModel.ConsumType1, levelModel.ConsumValue1, actor))
                return false;

            if (!_SetSkillConsume(levelModel.ConsumClass2, levelModel.ConsumType2, levelModel.ConsumValue2, actor))
                return false;

            return true;
        }

        // 产生技能效果
        // skillmodel
        // skillparam            
        public static void InvokeSkillEffect(SkillLevel levelModel, SkillParam param)
        {
            // Fires every configured effect slot of one skill level; slots where GetSkillEffect
            // fails are skipped.
            if (levelModel == null)
            {
                DevDebug.LogError("Invalid skill level model");
                return;
            }

            if (param == null)
            {
                DevDebug.LogError("Invalid skill param");
                return;
            }

            var Effectcount = levelModel.SkillEffectCount;
            for (var i = 0; i < Effectcount; i++)
            {
                int skilleffectId = 0;

                if (levelModel.GetSkillEffect(i, out skilleffectId))
                {
                    // PVE casts, and PVP casts whose raiser is a hero, go through InvokeEffectPVE;
                    // all other PVP casters go through InvokeEffect. The PVP test reads
                    // param.raiser, so it must be set.
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                    {
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffectPVE(skilleffectId, param);
                    }
                    else if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP &&
                        param.raiser.staticData.RoleType == EACTORROLETYPE.HERO)
                    {
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffectPVE(skilleffectId, param);
                    }
                    else
                    {
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(skilleffectId, param);
                    }
                }
            }


            if (levelModel.MobileShake == 1 && Application.platform == RuntimePlatform.Android)
            {
            }
        }

        // 产生取消技能的效果
        public static void InvokeSkillDeActiveEffect(SkillLevel levelModel, SkillParam param)
        {
            // Fires the deactivation effects of one skill level and then may mark the skill as no
            // longer cancellable.
            if (levelModel == null)
            {
                return;
            }

            // Stays true unless a slot with a non-zero id fails to invoke, so a level with no
            // deactivation effects also ends with IsCanCancel set to false.
            var hasCancelSkill = true;

            var Effectcount = levelModel.DeActEffectCount;
            for (var i = 0; i < Effectcount; i++)
            {
                var Effectid = 0;

                if (levelModel.GetDeActSkillEffect(i, out Effectid))
                {
                    // A successful invoke moves on to the next slot; a failed invoke clears the
                    // flag only when its id is non-zero.
                    if (
                        TSingleton<SkillEffectInvoker>.GetInstance()
                            .InvokeEffect(Effectid, param))
                    {
                        continue;
                    }

                    if (Effectid != 0)
                        hasCancelSkill = false;
                }
            }

            // param.raiser must be set here, since the model is looked up on it by the level's
            // skill id.
            if (hasCancelSkill)
            {
                var model = param.raiser.GetSkillModelBySkillID(levelModel.SkillID);
                if (model != null)
                    model.IsCanCancel.Value = false;
            }
        }

        //连续释放技能时对本方进行取消技能效果
        public static void PvpInvokeDeactiveEffect(HeroSkillModel SModel,DynamicCharactor caller)
        {
            // Same rule as InvokeSkillDeActiveEffect, but it builds its own param that targets the
            // caller at its current position, and it needs a valid caller and level model.
            if (SModel == null || SModel.LevelModel == null || !CharactorHelper.IsValid(caller))
                return;

            // 产生技能结果
            SkillParam param = TPoolClass<SkillParam>.AutoCreate();
            param.raiser = caller;
            param.listTarget.Add(caller);
            param.loc = param.Targetloc = caller.transform.position;
            int EffectId;
            {
                var hasCancelSkill = true;

                if (SModel != null)
                {
                    // Each deactivation slot is invoked, and a failed non-zero id keeps the skill
                    // cancellable.
                    var Effectcount = SModel.LevelModel.DeActEffectCount;
                    for (var i = 0; i < Effectcount; i++)
                    {
                        if (SModel.LevelModel.GetDeActSkillEffect(i, out EffectId))
                        {
                            if (TSingleton<SkillEffectInvoker>.GetInstance()
                                .InvokeEffect(EffectId, param))
                            {
                                continue;
                            }

                            if (EffectId != 0)
                                hasCancelSkill = false;
                        }
                    }
                    // IsCanCancel cleared here is what lets RequestCancleSkill send its cancel
                    // request right after this call.
                    if (hasCancelSkill && SModel != null)
                        SModel.IsCanCancel.Value = false;
                }
            }
        }

        // 取得技能盒子的中心点            
        public static bool GetCenterPoint(SkillModel skillmodle,
            SkillParam param,
            out Vector3 center)
        {
            // Starts from the first target's position, or the origin when there are no targets,
            // then overrides it by centre type. Only an undefined centre type, or a missing raiser
            // for RELEASER_CENTER, returns false.
            center = new Vector3();
            if (param.listTarget.Count > 0)
            {
                center = param.listTarget[0].transform.position;
            }

            // RELEASER_CENTER uses the raiser's position and fails when there is no raiser.
            if (skillmodle.CenterType == SkillModelDefine.ESkillShowCenterType.RELEASER_CENTER)
            {
                if (param.raiser == null)
                {
                    return false;
                }
                center = param.raiser.transform.position;
            }
            else if (skillmodle.CenterType == SkillModelDefine.ESkillShowCenterType.TARGET_CENTER)
            {
                // TARGET_CENTER keeps the first target's position and falls back to the raiser's
                // position when the list is empty.
                if (param.listTarget.Count <= 0)
                {
                    center = param.raiser.transform.position;
                }
            }
            else if (skillmodle.CenterType == SkillModelDefine.ESkillShowCenterType.TARGET_LOCATION_CENTER)
            {
                // TARGET_LOCATION_CENTER uses the raiser's aim indicator position.
                center = param.raiser.Skilltransform.position;
            }
            else
            {
                DevDebug.LogError(string.Format("Center type undefine {0} {1}", skillmodle.CenterType, skillmodle.ID));
                return false;
            }

            return true;
        }

        // 检查对象类型是否符合状态掩码
        public static bool CheckAffectRoleType(EACTORROLETYPE roleType, int iTargetMask)
        {
            // Each role type maps to bit (type + 1), so bit 0 never matches a role. For example, a
            // type value of 2 tests bit 3 (mask 8), which a target mask of 12 contains.
            // SelectSkillTarget uses that free bit 0 of TeamTargetMask to mean "include the
            // raiser".
            int mask = 1 << ((int)roleType + 1);
            int checkMask = iTargetMask & mask;
            return checkMask != 0;
        }

        // 选择合击技能的对象            
        public static bool SelectSkillTarget(DynamicCharactor context, 
            SkillModel skillmodle, 
            SkillParam param)
        {
            // Rebuilds param.listTarget for the model's target selection type. It returns whether
            // the result is usable; for CUR_TARGET it can return false even after adding the
            // raiser. Skill 1030001 returns true with the list left as given.
            if (skillmodle == null)
                return false;

            if (context == null)
                return false;

            if (param == null)
                return false;

            if (skillmodle.ID == 1030001)
            {
                return true;
            }
            // Reset so no target survives from an earlier call.
            m_Targeter = null;
            ESkillTargetSelectType type = skillmodle.TargetSelectType;
            // A pre-filled first target other than the context is kept for CUR_TARGET only when it
            // lies within the skill's range.
            if (type == ESkillTargetSelectType.CUR_TARGET && param.listTarget.Count > 0 && param.listTarget[0] != context)
            {
                var s = param.raiser.GetSkillModelBySkillID(skillmodle.ID);

                if(s != null && param.listTarget[0] !=null &&param.listTarget[0].DynamicData!=null && null != param.listTarget[0].transform)
                {

                    // The bonus range id is 2711 plus the slot index, applied only below 2714 and
                    // read from that target's dynamic data, in thousandths, as in
                    // CheckCanUseSkill.
                    var moredistpropid = 2711 + s.index;

                    var moredist = 0f;

                    if (moredistpropid < 2714)
                    {
                        int intdata = 0;
                        if (param.listTarget[0].DynamicData !=null && param.listTarget[0].DynamicData.GetValue(moredistpropid, out intdata))
                            moredist = intdata / 1000.0f;
                    }
                    //检查目标距离
                    var dist = xGameObjectUtility.DistanceWithBound(
                              param.listTarget[0].transform.position, param.listTarget[0].colliderRaidus,
                              param.raiser.transform.position, param.raiser.colliderRaidus);
                    // Distance between the two positions with collider radii, compared with
                    // MaxDistance plus the bonus; a missing level model rejects the target.
                    if (s.LevelModel != null && dist <= s.LevelModel.MaxDistance + moredist)
                    {
                        m_Targeter = param.listTarget[0];
                    }
                }
            }

            // Falls back to the context's current enemy when the pre-filled target was missing or
            // out of range.
            if (m_Targeter == null)
            {
                m_Targeter = context.CurrentEnemy;
            }
            // The incoming list is discarded for every type below; the chosen target survives only
            // in m_Targeter.
            param.listTarget.Clear();
            // RELEASER targets only the context.
            if (type == ESkillTargetSelectType.RELEASER)
            {
                param.listTarget.Add(context);
                return true;
            }
            else if (type == ESkillTargetSelectType.CUR_TARGET)
            {
                // CUR_TARGET needs a target with static data.
                if ( m_Targeter == null || m_Targeter.staticData == null )
                {
                    return false;
                }
                // 检查自己的阵营
                if ((skillmodle.TeamTargetMask & 1) != 0)
                {
                    // Bit 0 of the team mask adds the raiser before the main target, so it comes
                    // first in the list.
                    param.listTarget.Add(param.raiser);
                }

                // 检查一下目标是否符合护符要求
                if (CheckAffectRoleType(m_Targeter.staticData.RoleType, skillmodle.EnemyTagetMask))
                {
                    // 添加原始的目标
                    param.listTarget.Add(m_Targeter);
                    // 检查一下目标周边的对象
                    Vector3 middle = m_Targeter.transform.position;
                    // The area is centred on the main target. Except for RANGE_LOCATION, the
                    // direction point is RangeParam1 ahead of the raiser, so rectangles and
                    // sectors point the way the raiser faces.
                    Vector3 orientDir = middle;
                    if (skillmodle.ShowRangeType != SkillModelDefine.ESkillShowType.RANGE_LOCATION && param.raiser != null)
                    {
                        orientDir = param.raiser.transform.position + param.raiser.transform.forward * skillmodle.RangeParam1;
                    }
                    m_tempList.Clear();
                    FindActorInRange(middle, orientDir, skillmodle.ShowRangeType, skillmodle.RangeParam1, skillmodle.RangeParam2, m_tempList);
                    // Nothing found around the target still succeeds, because the main target was
                    // already added.
                    if (m_tempList.Count == 0)
                    {
                        return param.listTarget.Count > 0;
                    }

                    // Allies join when their role fits the team mask; enemies join when they fit
                    // the enemy mask, except the main target, which is already in the list.
                    for (int i = 0; i < m_tempList.Count; i++)
                    {
                        DynamicCharactor actor = m_tempList[i];

                        if (actor.TeamID == context.TeamID)
                        {
                            if (CheckAffectRoleType(actor.staticData.RoleType, skillmodle.TeamTargetMask))
                            {
                                param.listTarget.Add(actor);
                            }
                        }
                        else
                        {
                            if (CheckAffectRoleType(actor.staticData.RoleType, skillmodle.EnemyTagetMask))
                            {
                                if (actor.InstanceID != m_Targeter.InstanceID)
                                {
                                    param.listTarget.Add(actor);
                                }
                            }
                        }
                    }

                    m_tempList.Clear();
                    return true;
                }

                // A main target outside the enemy mask fails the whole selection, even when the
                // raiser was added.
                return false;
            }
            else if (type == ESkillTargetSelectType.POSITION_TARGET)
            {
                // POSITION_TARGET centres the shape on the context, with the chosen target point
                // as the direction for RANGE_LOCATION.
                Vector3 middle = context.transform.position;
                Vector3 orientDir = new Vector3(param.Targetloc.x, param.Targetloc.y, param.Targetloc.z);
                if (skillmodle.ShowRangeType != SkillModelDefine.ESkillShowType.RANGE_LOCATION && param.raiser != null)
                {
                    orientDir = param.raiser.transform.position + param.raiser.transform.forward * skillmodle.RangeParam1;
                }
                m_tempList.Clear();
                FindActorInRange(middle, orientDir, skillmodle.ShowRangeType, skillmodle.RangeParam1, skillmodle.RangeParam2, m_tempList);
                // Tracks whether the shape already found the raiser, so bit 0 of the team mask
                // does not add it a second time.
                bool raiseradded = false;
                for (int i = 0; i < m_tempList.Count; i++)
                {
                    DynamicCharactor actor = m_tempList[i];

                    if (actor.TeamID == context.TeamID)
                    {
                         if (CheckAffectRoleType(actor.staticData.RoleType, skillmodle.TeamTargetMask))
                        {
                            if (actor.InstanceID == param.raiser.InstanceID)
                                raiseradded = true;

                            param.listTarget.Add(actor);
                        }
                       
                    }
                    else
                    {
                        if (CheckAffectRoleType(actor.staticData.RoleType, skillmodle.EnemyTagetMask))
                        {
                            param.listTarget.Add(actor);
                        }
                    }
                }


                // The raiser is appended last when bit 0 is set and it was not found in the shape.
                if ((skillmodle.TeamTargetMask & 1) != 0 && !raiseradded)
                {
                    param.listTarget.Add(param.raiser);
                }
                m_tempList.Clear();
                return param.listTarget.Count > 0;
            }
            else if (type == ESkillTargetSelectType.RANGE_TARGET)
            {
                // RANGE_TARGET centres the shape on GetCenterPoint and fails when no centre can be
                // found.
                Vector3 middle = new Vector3();
                if (!GetCenterPoint(skillmodle, param, out middle))
                {
                    return false;
                }

                // The aim indicator position is used as the direction only for RANGE_LOCATION;
                // other shapes point RangeParam1 ahead of the raiser.
                Vector3 orientDir = new Vector3(param.raiser.Skilltransform.position.x,
                    param.raiser.Skilltransform.position.y, param.raiser.Skilltransform.position.z);
                if (skillmodle.ShowRangeType != SkillModelDefine.ESkillShowType.RANGE_LOCATION && param.raiser != null)
                {
                    orientDir = param.raiser.transform.position + param.raiser.transform.forward * skillmodle.RangeParam1;
                }
                m_tempList.Clear();
                FindActorInRange(middle, orientDir, skillmodle.ShowRangeType, skillmodle.RangeParam1, skillmodle.RangeParam2, m_tempList);
                for (int i = 0; i < m_tempList.Count; i++)
                {
                    DynamicCharactor actor = m_tempList[i];

                    if (actor.TeamID == context.TeamID)
                    {
                         if (CheckAffectRoleType(actor.staticData.RoleType, skillmodle.TeamTargetMask))
                        {
                            param.listTarget.Add(actor);
                        }
                    }
                    else
                    {
                        if (CheckAffectRoleType(actor.staticData.RoleType, skillmodle.EnemyTagetMask))
                        {
                            param.listTarget.Add(actor);
                        }
                    }
                }
                m_tempList.Clear();
                // Unlike the other types, the raiser is always added when missing, whatever the
                // masks say, so with a raiser the result is always true.
                if (param.raiser != null && param.listTarget.Find(item => item.InstanceID == param.raiser.InstanceID) == null)
                    param.listTarget.Add(param.raiser);

                return param.listTarget.Count > 0;
            }
            else
                return false;

        }

        // 技能特效
        public static void PlaySkillEffect(Transform targetTrans,SkillModel model, SkillParam param)
        {
            // 自身的，需要加播
            if (model.ReleaseEffect.Count > 0 && param.raiser != null)
            {
                // One effect per release entry, attached to the raiser and scaled by its character
                // data. An effect reported with a loop value of -1 is removed at once through
                // RemoveLoopEffect.
                int count = model.ReleaseEffect.Count;
                for (var i = 0; i < count; ++i)
                {
                    FXParam fx = TPoolClass<FXParam>.AutoCreate();
                    fx.loc = param.Targetloc;
                    fx.iQuality = (int) TSingleton<QualityManager>.GetInstance().QualitySetter;
                    fx.targetTrans = param.raiser.transform;
                    fx.iPlayerInstID = param.raiser.InstanceID;
                    fx.audioSource = param.raiser.audio;
                    fx.iScale = ((CharactorData)param.raiser.staticData).EffectScale;
                    fx.onAttachToParent = param.raiser.GetAttachSfxHandler();
                    fx.TargetType = (int)param.raiser.staticData.RoleType;
                    fx.teamId = param.raiser.TeamID;
                    fx.skinId = param.raiser.SkinID;
                    fx.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == param.raiser.OwnerID;
                    float loopeffect;
                    var fxactor = TSingleton<FXController>.GetInstance().PlayEffect(model.ReleaseEffect[i], fx, out loopeffect);
                    if (fxactor != null &&
                        (loopeffect == -1.0f))
                    {
                        TSingleton<FXController>.GetInstance().RemoveLoopEffect(fxactor);
                    }
                }
            }

            // 范围效果
            if (model.AreaEffect != 0 && param.raiser != null)
            {
                // The area effect is shown only when the raiser is visible (VisibleMask 0) or
                // belongs to the player's team.
                if (param.raiser.VisibleMask == 0 || param.raiser.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
                {
                    FXParam fx = TPoolClass<FXParam>.AutoCreate();
                    fx.loc = param.Targetloc;
                    fx.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                    var targetLoc = param.Targetloc;
                    // A zero target point falls back to the first target's position. With no
                    // target, or an invisible first target, the method returns without playing it.
                    if (targetLoc == Vector3.zero)
                    {
                        if (param.listTarget.Count <= 0)
                            return;

                        if (param.listTarget[0].VisibleMask != 0)
                        {
                            return;
                        }
                        targetLoc.Set(param.listTarget[0].transform.position.x,
                            param.listTarget[0].transform.position.y, param.listTarget[0].transform.position.z);
                    }
                    fx.loc = targetLoc;
                    fx.TargetType = (int) param.raiser.staticData.RoleType;
                    fx.targetTrans = targetTrans;
                    fx.audioSource = param.raiser.audio;
                    fx.iScale = ((CharactorData)param.raiser.staticData).EffectScale;
                    fx.IsMian = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroMasterID() == param.raiser.OwnerID;
                    float loopeffect;
                    var fxactor = TSingleton<FXController>.GetInstance().PlayEffect(model.AreaEffect, fx, out loopeffect);
                    if (fxactor != null &&
                        (loopeffect == -1.0f))
                    {
                        DevDebug.LogError("Invalid effec loop" + fxactor.ID);
                        TSingleton<FXController>.GetInstance().RemoveLoopEffect(fxactor);
                    }
                }
           }
        }

        // 依靠参数查找对方            
        public static void FindActorInRange(Vector3 center,
            Vector3 target,
            SkillModelDefine.ESkillShowType type,
            float param1,
            float param2,
            List<DynamicCharactor> findList)
        {
            // RANGE_LOCATION is a circle of radius param1 around the centre that counts each
            // actor's collider radius; the target point is not used.
            if (type == SkillModelDefine.ESkillShowType.RANGE_LOCATION)
            {
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor =>
                {
                    return xGameObjectUtility.DistanceInScopeWithBound(center, 0,
                        actor.transform.position, actor.colliderRaidus, param1);
                }), findList);
            }
            else if (type == SkillModelDefine.ESkillShowType.RANGE_RECTANGLE)
            {
                // A rectangle from the centre toward the target, param2 wide on each side of that
                // line and param1 long.
                FindActorInRect(center.x, center.z, target.x, target.z, param2, param1, findList);
            }
            else if (type == SkillModelDefine.ESkillShowType.RANGE_SECTOR)
            {
                // A sector of radius param1 and full angle param2 in degrees, opening toward the
                // target. Any other shape type adds nothing.
                _FindActorInCircularSector(center.x, center.z, target.x, target.z, param1, param2, findList);
            }
        }

        public static void ResetLevel()
        {
        }

        #region 辅助函数

        /// <summary>
        /// 升级技能
        /// </summary>
        public static bool RequestLevelSkill(int iSkillID, DynamicCharactor charactor)
        {
            // Requests a skill level-up after local checks: a positive skill-point balance, a
            // level below MaxLevel and, when data exists, the next level's actor-level and point
            // requirements.
            if (charactor == null)
                return false;

            if (charactor.SkillPoint.Value <= 0)
                return false;

            var skill = charactor.GetSkillModelBySkillID(iSkillID);
            if (skill == null || skill.level == null || skill.Model == null)
                return false;
            // A skill already at MaxLevel cannot rise further.
            if (skill.level.Value >= skill.Model.MaxLevel)
                return false;

            // 再去检查一下等级限制
            var nextlevelmodel = xGameUtility.TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(skill.ID,
                skill.level.Value + 1);
            // A missing next-level model or missing combat data skips these requirement checks.
            if (nextlevelmodel != null && charactor.CombateData != null)
            {
                if (charactor.CombateData.Level < nextlevelmodel.LevelUpActorLevel ||
                    charactor.SkillPoint.Value < nextlevelmodel.LevelUpPoint)
                    return false;
            }

            // The request is sent in every combat model; in PVE the level-up is also applied
            // locally at once.
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)ePvpProtocol.PvpUpdateSkillLevelRequset, new object[]
            {
                charactor.InstanceID,
                iSkillID
            }, charactor.TeamID, (int)charactor.AIType);

            // Outside PVE the level changes only when the server notification reaches
            // OnServerNotifyUpdateSkill.
            if (
              
                TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                return _CmpleSkillLevelUp(iSkillID, charactor);
            }

            return true;
        }

        /// <summary>
        /// 升级被动技能
        /// </summary>
        public static bool RequestLevelPassiveSkill(int iSkillID, DynamicCharactor charactor)
        {
            // Passive skills level up locally with no message to the server; the skill-point check
            // happens inside _CmpleSkillLevelUp.
            if (charactor == null)
                return false;

            var skill = charactor.GetSkillModelBySkillID(iSkillID);
            if (skill == null || skill.level.Value >= skill.Model.MaxLevel)
                return false;

            // 再去检查一下主角的等级限制
            var nextlevelmodel = xGameUtility.TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(skill.ID,
                skill.level.Value + 1);
            if (charactor.CombateData != null &&
                nextlevelmodel != null && charactor.CombateData.Level < nextlevelmodel.LevelUpActorLevel)
                return false;


            // Uses the active-skill path, so child skills level up with it.
            return _CmpleSkillLevelUp(iSkillID, charactor);
        }

        /// <summary>
        /// Checks both consumption slots without deducting anything; a missing model or level data
        /// fails.
        /// </summary>
        public static bool CheckConsum(HeroSkillModel model, DynamicCharactor actor)
        {
            // 检查技能消耗
            if (model == null || model.LevelModel == null)
                return false;
            bool cansetconsume = _CheckSkillCanUse(model.LevelModel.ConsumClass1, model.LevelModel.ConsumType1,
                model.LevelModel.ConsumValue1, actor);

            if (!cansetconsume)
                return false;

            cansetconsume = _CheckSkillCanUse(model.LevelModel.ConsumClass2, model.LevelModel.ConsumType2,
                model.LevelModel.ConsumValue2, actor);
            if (!cansetconsume)
                return false;

            return true;
        }

        /// <summary>
        /// A non-zero skilllevel from the server sets the level directly and spends no points.
        /// </summary>
        internal static bool OnServerNotifyUpdateSkill(int iSkillID, DynamicCharactor charactor, int skilllevel = 0)
        {
            if (charactor == null)
                return false;
            return _CmpleSkillLevelUp(iSkillID, charactor, skilllevel);

        }

        /// <summary>
        /// Skill model of the slot being auto-targeted; set at the start of SwitchAttackTarget and
        /// read by its filter lambda.
        /// </summary>
        private static HeroSkillModel m_CurSkillModel = null;

        #region 检查是否可发动技能的实际检查过程

        /// <summary>
        /// 检查资源等是否可发动技能
        /// </summary>
        private static bool _CheckSkillCanUse(SkillModelDefine.ConsumClassType _consumClass, int consumType,
            int _consumValue,
            DynamicCharactor _actor)
        {
            // consumType is the dynamic-data property that holds the resource. NO_CONSUM and
            // COOL_DOWN always pass, ENERGY needs a readable value at least equal to the cost, and
            // any other class fails.
            bool ret = false;
            int realValue = 0;
            switch (_consumClass)
            {
                case SkillModelDefine.ConsumClassType.NO_CONSUM:
                    ret = true;
                    break;

                case SkillModelDefine.ConsumClassType.ENERGY:
                    if (_actor.DynamicData.GetValue(consumType, out realValue) && realValue >= _consumValue)
                    {
                        ret = true;
                    }

                    break;

                case SkillModelDefine.ConsumClassType.COOL_DOWN:
                    ret = true;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Rolls a critical for PVE casts using dynamic value 2621 as a rate out of 10000. A
        /// critical returns the negated id, for example 3005 becomes -3005; a missing value never
        /// crits.
        /// </summary>
        private static int _CheckSkillCri(DynamicCharactor actor, int skillid)
        {
            if (actor == null)
                return skillid;
            int CricalRate = 0;
            if (!actor.DynamicData.GetValue(2621, out CricalRate))
            {
                return skillid;
            }
            // Unity's integer Range excludes the upper bound, so the roll is 1 to 9999. A rate of
            // 2500 crits on about a quarter of rolls, a rate of 9999 or more on every roll, and a
            // rate of 0 on none.
            int random = UnityEngine.Random.Range(1,10000);
            if (random <= CricalRate)
            {
                return -skillid;
            }

            return skillid;
        }


        // 检查技能是否可发动
        private static bool _CheckActorCanUse(DynamicCharactor _actor, int SkillID)
        {
            // Asks the caster's FSM controller for its own verdict.
            var fsm =
                _actor.GetController<LevelEventFSMController>();
            // An actor without an FSM controller is allowed after its instance id is logged.
            if (fsm == null)
            {
                DevDebug.LogError(_actor.InstanceID);
                return true;
            }

            // A skill whose state is already current cannot be started again until the FSM leaves
            // that state.
            if (fsm.CurrentState == fsm._SelectSkillState(SkillID))
            {
                return false;
            }

            return fsm.CheckCanUseSkill(SkillID);
        }

        /// <summary>
        /// 实际技能消耗
        /// </summary>
        private static bool _SetSkillConsume(SkillModelDefine.ConsumClassType _consumClass, int consumType,
            int _consumValue, DynamicCharactor _actor)
        {
            // Only ENERGY skills deduct anything; other classes return true untouched.
            if (_consumClass == SkillModelDefine.ConsumClassType.ENERGY)
            {

				int curskillchangetimes = 0;
		        // While dynamic value 2208 is positive, it drops by one and the energy cost is not
		        // paid. For example, 2 becomes 1 and energy stays the same. The result of that
		        // decrement is not checked, so this branch always returns true.
		        if(_actor.DynamicData.GetValue(2208, out curskillchangetimes) && curskillchangetimes > 0)
		        {
                    ////优化内存
                    if (akk == null)
                    {
                        // Built once and reused for every decrement of 2208.
                        akk = new TCalulatorI1((int CurSlot) => CurSlot - 1);
                    }
                    _actor.DynamicData.ModifyCurrentValue(2208, akk);


                }
				else
                return _actor.DynamicData.ModifyCurrentValue(consumType, new TCalulatorI1(
                    (int CurXp) => CurXp - _consumValue));
            }

            // Reached by non-ENERGY classes and by the 2208 branch.
            return true;
        }

        #endregion

        /// <summary>
        /// Local cancel. It builds a param aimed at the caller, reselects targets with the skill's
        /// own rules, plays the skill effects, fires the deactivation effects, and only then calls
        /// CancleSkill on the model.
        /// </summary>
        private static void _CmpReqCancleSkill(DynamicCharactor caller, int skillID)
        {

            HeroSkillModel skill = caller.GetSkillModelBySkillID(skillID);
            if (skill == null)
                return;

            // 产生技能结果
            SkillParam param = SkillParam.AutoCreate();
            param.raiser = caller;
            param.listTarget.Add(caller);
            param.loc = param.Targetloc = caller.transform.position;
            // SelectSkillTarget clears the list, so the caller added above stays only if the
            // target type or masks add it again.
            SelectSkillTarget(caller, skill.Model, param);

            //播放技能特效
            PlaySkillEffect(caller.transform,skill.Model, param);

            InvokeSkillDeActiveEffect(skill.LevelModel, param);

            skill.CancleSkill();

          

        }

        /// <summary>
        /// Local cast: both events carry the same args, first the skill request, then the use
        /// notification, and their handlers do the actual work. Only a missing raiser returns
        /// false; no usability check happens here.
        /// </summary>
        private static bool _CmpReqUseSkill(int callerTeamID, int skillID, SkillParam param)
        {
            if (param.raiser == null)
                return false;
            var bisHeroSkill = IsHeroSkill(skillID);

            // 发送通知            
            UseSkillArgs args = TEventArgs<UseSkillArgs>.AutoCreate();
            args.SkilID = skillID;
            args.param = param;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQSKILL,
           param.raiser, args);
            
          
            TSingleton<LevelEventManager>.GetInstance()
                .RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_USESKILL, param.raiser, args);

            return true;
        }

        /// <summary>
        /// Tests actors on the XZ plane, where the y parameters hold world z, against a rectangle
        /// aimed from the centre toward the end point.
        /// </summary>
        public static void FindActorInRect(float centerX, float centerY, float endX, float endY, float halfWidth, float height,List<DynamicCharactor > findList)
        {
            // 角度
            float Theta = Mathf.Atan2(endY - centerY, endX - centerX);
            // The angle is taken once, so each actor needs only the rotation in _InPointInDirRec.
            float cosTheta = Mathf.Cos(Theta);
            float sinTheta = Mathf.Sin(Theta);
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor =>
            {
                float offsetX = actor.transform.position.x - centerX;
                float offsetY = actor.transform.position.z - centerY;
                return _InPointInDirRec(cosTheta, sinTheta, offsetX, offsetY, halfWidth, height);
            }), findList);
        }

        /// <summary>
        /// Same rectangle test as FindActorInRect, run over the AI character manager instead of
        /// dynamic characters.
        /// </summary>
        public static void FindAICharactorInRect(float centerX, float centerY, float endX, float endY, float halfWidth, float height, List<AICharactor> findList)
        {
            // 角度
            float Theta = Mathf.Atan2(endY - centerY, endX - centerX);
            float cosTheta = Mathf.Cos(Theta);
            float sinTheta = Mathf.Sin(Theta);
            AICharactorManger.GetInstance().GetActorByFilterFun((actor =>
            {
                float offsetX = actor.transform.position.x - centerX;
                float offsetY = actor.transform.position.z - centerY;
                return _InPointInDirRec(cosTheta, sinTheta, offsetX, offsetY, halfWidth, height);
            }), findList);
        }

        // 判断点是否在指定方向的矩型中            
        protected static bool _InPointInDirRec(float cosTheta, float sinTheta, float offsetX, float offsetY,
           float halfWidth, float height)
        {
            // Rotates the offset into the rectangle's frame: the first value runs along the aim
            // direction, the second across it. For a direction along +z (cos about 0, sin 1), an
            // offset of (1, 5) gives 5 along and -1 across.
            float invOffsetX = cosTheta * offsetX + sinTheta * offsetY;
            float invOffsetY = -1.0f * sinTheta * offsetX + cosTheta * offsetY;

            // The rectangle normally spans 0 to height along the aim, so actors behind the centre
            // are excluded.
            float newHeight = 0;

            // 角度如果为0的时候,不考虑后面那一块了
            if (cosTheta == 1.0f)
            {
                newHeight = -1.0f * height;
            }

            // Inclusive on every edge. With halfWidth 2 and height 6, the (5, -1) example above is
            // inside; when cosTheta is exactly 1 the along range becomes -height to height.
            if (invOffsetY >= -1.0f * halfWidth && invOffsetY <= halfWidth &&
                invOffsetX >= newHeight && invOffsetX <= height)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据扇形半径、圆心角和射线半径，判断点是否位于扇形内
        /// </summary>
        /// <param name="centerX">扇形的圆心</param>
        protected static void	_FindActorInCircularSector(float centerX, float centerY, float dirPtX, float dirPtY, float radius, float angle ,
            List<DynamicCharactor> findList)
        {
            // Direction vector from the centre to the aim point, normalised below to unit length.
            float dirX = dirPtX - centerX;
            float dirY = dirPtY - centerY;
            
            float dirXYSqrt = (float) Math.Sqrt(dirX*dirX + dirY*dirY);
            dirX /= dirXYSqrt;
            dirY /= dirXYSqrt;

            radius = radius+ 0.6f; //实际判断半径为radius+创建模型半径0.6
            float squaredR = radius*radius;
            // Cosine of half the full angle in degrees: 90 gives cos 45 (about 0.707), and 240
            // gives cos 120 (-0.5), the wide case handled separately in _IsPointInCircularSector.
            float cosTheta = (float)Math.Cos(angle / 2 / 180 * Math.PI);


            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor =>
            {
                
                // Only actor positions are tested; collider size is covered just by the fixed
                // padding added to the radius.
                return  _IsPointInCircularSector(centerX, centerY, dirX, dirY, squaredR,cosTheta,actor.transform.position.x,actor.transform.position.z);
            }), findList);

        }

        protected static bool _IsPointInCircularSector(float centerX, float centerY,float  dirX, float dirY,  float squaredR ,  float cosTheta ,float pX,float pY){

            // Compares squares instead of taking square roots: the squared distance first, then
            // the squared projection against distance squared times cos squared.
            float selectPtX = pX - centerX;
            float selectPtY = pY - centerY;            
            float selectPtxySqrt = selectPtX*selectPtX + selectPtY*selectPtY;
            // Points beyond the padded radius fail at once.
            if (selectPtxySqrt > squaredR)
                return false;
            // Projection of the point onto the unit direction; a negative value means the point
            // lies behind the centre.
            float mul = selectPtX * dirX + selectPtY * dirY;
            // For half-angles up to 90 degrees, a point in front passes when its angle to the
            // direction is below the half-angle. With half-angle 45 and direction (1, 0), the
            // offset (2, 1) passes (4 > 2.5) and (1, 1) fails on the strict edge (1 > 1 is false).
            // An actor exactly on the centre fails too.
            if (mul >= 0 && cosTheta >= 0)
            {
                return mul * mul > selectPtxySqrt * cosTheta * cosTheta;

            }
            // For half-angles over 90 degrees, a point behind passes while its angle to the
            // backward direction is wider than the sector leaves uncovered.
            if (mul < 0 && cosTheta < 0)
            {
                return mul * mul < selectPtxySqrt * cosTheta * cosTheta;

            }
            // With a wide sector, any point in front passes; with a narrow one, points behind have
            // already fallen through to false.
            if (mul >= 0)
                return true;
            return false;
        }

        // 升级技能
        protected static SkillLevel _DoSkillLevelUp(HeroSkillModel heroSkillModel,
            DynamicCharactor charactor, bool bCheckLv = true)
        {
            //在这最大等数发送，则要求客户端服务端最大等级相等
            if (heroSkillModel == null || heroSkillModel.level.Value >= heroSkillModel.Model.MaxLevel)
                return null;

            // The next level's data must exist, otherwise no change is made.
            SkillLevel nextlevelmodel =
                xGameUtility.TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(heroSkillModel.ID,
                    heroSkillModel.level.Value + 1);

            if (nextlevelmodel == null)
                return null;

            // bCheckLv applies the actor-level and skill-point requirements; child skills are
            // raised without them.
            if (bCheckLv)
            {
                if (charactor.CombateData.Level < nextlevelmodel.LevelUpActorLevel ||
                    charactor.SkillPoint.Value < nextlevelmodel.LevelUpPoint)
                    return null;
            }

            // Only the level rises here; the caller deducts the points.
            heroSkillModel.level.Value = heroSkillModel.level.Value + 1;

            // Returns the new level's model, so the caller can read its LevelUpPoint.
            return nextlevelmodel;
        }

        /// <summary>
        /// Server-side level-up: a non-zero skilllevel is set directly; otherwise, with at least
        /// one point, it deducts the next level's cost and adds one level. It does not check the
        /// actor level and does not touch child skills.
        /// </summary>
        protected static bool _OnServerSkillLevelUp(int iSkillID, DynamicCharactor charactor, int skilllevel = 0)
        {
            var skill = charactor.GetSkillModelBySkillID(iSkillID);
            if (skill == null || skill.level.Value >= skill.Model.MaxLevel)
            {
                return false;
            }

            // Skipped when the skill is already at MaxLevel, even if the target level differs.
            if (skilllevel != 0)
            {
                skill.level.Value = skilllevel;
                return true;
            }

            if (charactor.SkillPoint.Value <= 0)
                return false;

            var nextlevelmodel = xGameUtility.TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(skill.ID, skill.level.Value + 1);
            if (nextlevelmodel == null)
                return false;

            // The balance is clamped at zero, so a cost of 3 with 2 points leaves 0 and still
            // levels up.
            charactor.SkillPoint.Value = Math.Max(0, charactor.SkillPoint.Value - nextlevelmodel.LevelUpPoint);

            skill.level.Value = skill.level.Value + 1;


            return true;
        }

        /// <summary>
        /// 升级主动技能
        /// </summary>
        protected static bool _CmpleSkillLevelUp(int iSkillID, DynamicCharactor charactor, int skilllevel = 0)
        {
            // Active-skill level-up. A non-zero skilllevel sets the level directly, with no cost
            // and no child update. Otherwise a checked level-up is followed by the point deduction
            // and by a level-up of each child skill.
            var skill = charactor.GetSkillModelBySkillID(iSkillID);
            if (skill == null || skill.level.Value >= skill.Model.MaxLevel)
            {
                return false;
            }

            // Any non-zero level is accepted, including one lower than the current level.
            if (skilllevel != 0)
            {
                skill.level.Value = skilllevel;
                return true;
            }

            if (charactor.SkillPoint.Value <= 0)
                return false;

            // Fails when the actor level or the skill points do not meet the next level's
            // requirement.
            var skilllevelmap = _DoSkillLevelUp(skill, charactor);
            if (skilllevelmap == null)
                return false;

            // Clamped at zero; for example, 3 points with a LevelUpPoint of 1 leave 2.
            charactor.SkillPoint.Value = Math.Max(0, charactor.SkillPoint.Value - skilllevelmap.LevelUpPoint);

            // Child skills are looked up by id on the same character.
            IList<int> children = skill.GetChildSkills();
            if (children != null)
            {
                foreach (int child in children)
                {
                    HeroSkillModel childSkill = charactor.GetSkillModelBySkillID(child);
                    // Missing children and children at MaxLevel are skipped by _DoSkillLevelUp's
                    // own null and MaxLevel checks, and no points are charged for them.
                    _DoSkillLevelUp(childSkill, charactor, false);
                }
            }

            return true;
        }

        #endregion
    }
}
