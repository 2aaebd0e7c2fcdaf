/*
 * Turns skill effect IDs into applied effects. Each entry point looks up the SkillEffectData,
 * narrows the incoming targets with _FilterTarget, copies the context into a fresh SkillParam and
 * passes it to _CmplEffect. _CmplEffect first lets skill shields on enemy targets absorb the
 * effect through _CheckEffectShield. It then dispatches to an ICommand cached per instant or buff
 * effect type, created by _CreateAndAddCmd on first use. Server notifications enter through
 * OnServerNotifyInvokeEffect, which skips target filtering, and OnServerNotifyRemoveEffect, which
 * hands removal to the buff manager.
 */
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameData.SkillEffect;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using xGameData.Config;
using Actor = selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect
{
    /// <summary>
    /// module:   公共技能效果系统--调用者
    /// </summary>
    public class SkillEffectInvoker : TSingleton<SkillEffectInvoker>, System.IDisposable
    {
        /// <summary>
        /// Maps a team ID to the instance IDs of targets TeamInvokeEffect has already processed for
        /// that team; entries only accumulate and are emptied solely by Dispose.
        /// </summary>
        private Dictionary<int, List<int>> AIeffectList = new Dictionary<int, List<int>>();

        /// <summary>
        /// One command per effect type, shared by every effect data of that type; the data travels
        /// with each Do call. Filled lazily by _CreateAndAddCmd.
        /// </summary>
        private Dictionary<SkillEffectDataDefine.EInstEffectType, ICommand> m_dicInstInvokers = new Dictionary<SkillEffectDataDefine.EInstEffectType, ICommand>();
        private Dictionary<SkillEffectDataDefine.EBuffEffectType, ICommand> m_dicBuffInvokers = new Dictionary<SkillEffectDataDefine.EBuffEffectType, ICommand>();
		

        public SkillEffectInvoker()
        {
            _Init();
        }

        /// <summary>
        /// After clearing, commands are rebuilt on next use and TeamInvokeEffect treats every team
        /// as having hit no one yet.
        /// </summary>
        public void Dispose()
        {
            m_dicInstInvokers.Clear();
            AIeffectList.Clear();
            m_dicBuffInvokers.Clear();
          
        }

        /// <summary>
        /// 一定范围的Buff效果  比如在某个范围内对敌方造成5%的伤害
        /// 这里需要做类似 用一个容器过滤相同的效果，避免多个目标用召唤技能self，而护盾却对多个目标生效
        /// </summary>
        /// <param name="teamid"></param>
        /// <param name="iSkillEffectID"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool TeamInvokeEffect(int teamid, List<int> iSkillEffectID, DataManager.SkillParam param)
        {
            // Set when any target was already recorded for this team; one repeat blocks the whole
            // call even if other targets are new.
            bool bSkip = false;
            
            // Works on the caller's own listTarget, so repeated targets are removed from the list
            // the caller passed in. Example: team 1 with targets 5 and 6 records both and invokes;
            // a later call for team 1 with target 5 removes it and returns false.
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                int targetid = param.listTarget[i].InstanceID;
                if (AIeffectList.ContainsKey(teamid))
                {
                    if (AIeffectList[teamid].Contains(targetid))
                    {
                        bSkip = true;
                        param.listTarget.Remove(param.listTarget[i]);
                    }
                    else
                    {
                        AIeffectList[teamid].Add(targetid);
                    }
                }
                else
                {
                    // First sighting of a team creates its list seeded with this target; later
                    // targets in the same loop go through the ContainsKey branch.
                    List<int> tlist = new List<int>();
                    tlist.Add(targetid);
                    AIeffectList.Add(teamid, tlist);
                }
            }
			//bSkip == true 表示已经调用过了
            return !bSkip && param.listTarget.Count > 0 && InvokeEffectList(iSkillEffectID, param);
        }

        /// <summary>
        /// 调用一系列效果，比如首先对自己加血，然后造成伤害
        /// </summary>
        /// <param name="iSkillEffectID"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool InvokeEffectList(IList<int> iSkillEffectID, DataManager.SkillParam param)
        {           
            // Each ID goes through InvokeEffect with the same unfiltered param, since InvokeEffect
            // builds its own filtered copy. Individual results are ignored, so this always reports
            // true.
            for (int i = 0; i < iSkillEffectID.Count; ++i)
            {
                InvokeEffect(iSkillEffectID[i], param);
            }
            return true;
        }

        /// <summary>
        /// Returns how many targets the effect would select, or 0 when the data is missing or
        /// nothing passes. Because it runs the full _FilterTarget, the per-target miss check is
        /// made here as well.
        /// </summary>
        public int SelecteffectTarget(int iSkillEffectID, DataManager.SkillParam param)
        {   
            SkillEffectData data;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(iSkillEffectID, out data))
            {
                DevDebug.LogError(string.Format("SkillEffectInvoker:SelecteffectTarget: Invoke skill effect {0} fail to find data ", iSkillEffectID));
                return 0;
            }

            List<DynamicCharactor> targetList = null;
            // A positive TeamTargetCount makes this a same-team effect using the team mask and
            // count; otherwise the enemy mask and count apply. Example: TeamTargetCount 2 picks up
            // to two allies, and TeamTargetCount 0 with EnemyTargetCount 3 picks up to three
            // enemies.
            if (data.TeamTargetCount > 0)
            {
                targetList = _FilterTarget(param, data.TeamTargetMask, data.TeamTargetCount, iSkillEffectID, true);
            }
            else
            {
                targetList = _FilterTarget(param, data.EnemyTargetMask, data.EnemyTargetCount, iSkillEffectID, false);
            }
            if (null == targetList || targetList.Count <= 0)
            {
                return 0;
            }

            return targetList.Count;
        }

        /// <summary>
        /// 调用公共技能效果：仅仅用在离线模式（PVE)
        /// </summary>
        /// <param name="iSkillEffectID"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool InvokeEffectPVE(int iSkillEffectID, DataManager.SkillParam param)
        {

            //空模板，不需要处理
            if (iSkillEffectID == 0)
            {
                // Effect ID 0 counts as success here, while InvokeEffect reports false for the
                // same ID.
                return true;
            }

            if (!CharactorHelper.IsValid(param.raiser))
            {
                DevDebug.LogError(string.Format("Invoke skill effect {0} fail to find data ", iSkillEffectID));
                return false;
            }

            SkillEffectData data;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(iSkillEffectID, out data))
            {
                DevDebug.LogError(string.Format("Invoke skill effect {0} fail to find data ", iSkillEffectID));
                return false;
            }

            List<DynamicCharactor> targetList = null;
            if ( data.TeamTargetCount > 0 )
            {
                targetList = _FilterTarget(param, data.TeamTargetMask, data.TeamTargetCount, iSkillEffectID, true);
            }
            else
            {
                targetList = _FilterTarget(param, data.EnemyTargetMask, data.EnemyTargetCount,iSkillEffectID,  false);
            }
            // Null only when _FilterTarget could not read the effect data; an empty list is not an
            // error and still reaches _CmplEffect.
            if (null == targetList)
            {
                DevDebug.LogError("SkillEffectInvoker:InvokeEffect: Invalid target list");
                return false;
            }
            // A new param carries the filtered list, so the caller's param and its target list
            // stay as they were. Unlike InvokeEffect, this path also copies SkillID.
            DataManager.SkillParam paramTarget = DataManager.SkillParam.AutoCreate();
            paramTarget.loc = param.loc;
            paramTarget.Targetloc = param.Targetloc;
            paramTarget.raiser = param.raiser;
            paramTarget.listTarget = targetList;
            paramTarget.AIObjectSycID = param.AIObjectSycID;
            paramTarget.SkillSourceType = param.SkillSourceType;
            paramTarget.SkillIntanceID = param.SkillIntanceID;
            paramTarget.EffectAngle = param.EffectAngle;
            paramTarget.SkillID = param.SkillID;
            bool result = false;
            // No PVP or network-mode check here: the effect is always computed locally.
            result = _CmplEffect(data, paramTarget);
            return result;
        }

        /// <summary>
        /// 调用公共技能效果,standalone;服务器驱动直接调用InvokeEffect
        /// </summary>
        /// <param name="iSkillEffectID"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool InvokeEffect(int iSkillEffectID, DataManager.SkillParam param)
        {
#region PVPNoCalculate
            // In PVP the client applies nothing and reports success.
            if(TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                return true;
            }
#endregion

            //空模板，不需要处理
            if (iSkillEffectID == 0)
            {
                return false;
            }

            if (!CharactorHelper.IsValid(param.raiser))
            {
                DevDebug.LogError(string.Format("Invoke skill effect {0} fail to find data ", iSkillEffectID));
                return false;
            }

            SkillEffectData data;
            if( !TSingleton<SkillEffectDataManager>.GetInstance().GetData( iSkillEffectID, out data ) )
            {
                DevDebug.LogError( string.Format("Invoke skill effect {0} fail to find data ", iSkillEffectID) );
                return false;
            }

            List<DynamicCharactor> targetList = null;
            if ( data.TeamTargetCount > 0 )
            {
                targetList = _FilterTarget(param, data.TeamTargetMask, data.TeamTargetCount, iSkillEffectID, true);
            }
            else
            {
                targetList = _FilterTarget(param, data.EnemyTargetMask, data.EnemyTargetCount, iSkillEffectID, false);
            }

            if(null == targetList)
            {
                DevDebug.LogError("SkillEffectInvoker:InvokeEffect: Invalid target list");
                return false;
            }

            DataManager.SkillParam paramTarget = DataManager.SkillParam.AutoCreate();
            paramTarget.loc = param.loc;
            paramTarget.Targetloc = param.Targetloc;
            paramTarget.raiser = param.raiser;
            paramTarget.listTarget = targetList;
            paramTarget.AIObjectSycID = param.AIObjectSycID;
            paramTarget.SkillSourceType = param.SkillSourceType;
            paramTarget.SkillIntanceID = param.SkillIntanceID;
            paramTarget.EffectAngle = param.EffectAngle;
         
            bool result= false;
            //单机
            if (TSingleton<GameConfigMgr>.GetInstance().NetSimulateType == SystemConfigData.NetSimulateType.NST_STANDALONE)
            {
                result = _CmplEffect(data, paramTarget);
            }
            //网络调试
            else if(TSingleton<GameConfigMgr>.GetInstance().NetSimulateType ==
                SystemConfigData.NetSimulateType.NST_TESTSERVER)
            {    
                // Local computation happens for raisers on the player's team, heroes, or any
                // TeamID above 2, and only when the raiser's role type is set.
                if((TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == param.raiser.TeamID
                    //hero
                    || param.raiser.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Hero
                    //summmon
                    || param.raiser.TeamID > 2)
                    && paramTarget.raiser.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.NONE)
                {
                    result = _CmplEffect(data, paramTarget); 
                }
                else
                {
                    // Raisers outside those groups are left alone and reported as success.
                    return true;
                }
                
            }
            return result;
        }

        /// <summary>
        /// 接受服务器返回的效果
        /// </summary>
        /// <returns></returns>
        public bool OnServerNotifyInvokeEffect(int intanceID,int iSkillEffectID, int iCharactorID, int iDefencerID ,int SourceSkillID ,int skillintance , int effectangle , Vector3 Targetpos )
        {
            SkillEffectData data = null;
            if( !TSingleton<SkillEffectDataManager>.GetInstance().GetData( iSkillEffectID, out data ) )
            {
                return false;
            }
            
            // The raiser must exist. The defender is optional: if it is not found, the effect runs
            // with an empty target list.
            DynamicCharactor charactor = DynamicCharactorMgr.GetInstance().FindCharactor( iCharactorID );
            DynamicCharactor charactorDefencer = DynamicCharactorMgr.GetInstance().FindCharactor( iDefencerID );
            if( null == charactor )
            {
                DevDebug.LogError(string.Format("Invoke skill effect {0} fail, can not find charactor", iSkillEffectID));
                return false;
            }
            List<DynamicCharactor> charenctoradd = new List<DynamicCharactor>();
            if (null != charactorDefencer)
            {
                charenctoradd.Add(charactorDefencer);
            }
            DataManager.SkillParam param = DataManager.SkillParam.AutoCreate();
            // Origin is the raiser's current transform position, not a position sent by the
            // server.
            param.loc = charactor.transform.position;
            param.SkillIntanceID = skillintance;
            param.EffectIntanceID = intanceID;
            param.Targetloc = Targetpos;
            param.raiser = charactor;
            param.listTarget = charenctoradd;
            param.SkillSourceType = SourceSkillID;
            param.EffectAngle = effectangle;

            // Server-sent targets bypass _FilterTarget and the PVP check and go straight to shield
            // handling and the command.
            return _CmplEffect( data, param );
        }
        /*Minotor: source ctrl :consts||return||skillshield || attackshield ; target ctrl muti Source  
         *we promised a Charactor only has one shield;
         **/
        public  bool CheckShildByID(DynamicCharactor raiser,DynamicCharactor target,int skillintanceid)
        {
            // Returns false when a skill shield on the target absorbs this skill instance, true
            // when nothing blocks; missing characters never block.
            if (raiser == null || target == null)
            {
                return true;
            }
            for (int i = 0; i < target.SheildList.Count; i++)
            {
                switch (target.SheildList[i].SourceType)
                {
                    case EDamageSourceType.EDST_ATTACK:
                        break;
                    case EDamageSourceType.EDST_SKILL:
                        {
                            // 自己不能反自己的技能
                            if (raiser == target)
                            {
                                break;
                            }

                            // An unclaimed shield (TargetSourceID 0) or one already claimed by
                            // this skill instance absorbs it. Example: instance 42 claims a fresh
                            // shield, so later hits from 42 are also absorbed, while instance 43
                            // passes through.
                            if (target.SheildList[i].TargetSourceID == 0 || target.SheildList[i].TargetSourceID == skillintanceid)
                            {
                                target.SheildList[i].TargetSourceID = skillintanceid;
                                return false;
                            }
                            break;
                        }
                    case EDamageSourceType.EDST_RETURN:
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// 接受服务器返回的效果
        /// </summary>
        /// <returns></returns>
        public bool OnServerNotifyRemoveEffect(int effectInstanceID, int iSkillEffectID, int iCharactorID, int iDefencerID)
        {
            SkillEffectData data = null;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(iSkillEffectID, out data))
            {
                DevDebug.LogError(string.Format("Invoke skill effect {0} fail to find data ", iSkillEffectID));
                return false;
            }

            // An effect with no buff type has no buff to remove, so there is nothing to undo.
            if (data.BuffType == SkillEffectDataDefine.EBuffEffectType.NONE)
            {
                return false;
            }

            // Argument order differs from this method's: effect instance, defender, effect ID,
            // then raiser.
            return TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(effectInstanceID,iDefencerID, iSkillEffectID, iCharactorID);
        }
        /// <summary>
        /// 初始对象
        /// </summary>
        private void _Init()
        {

        }

        /// <summary>
        /// True when every bit set in value1 is also set in value2. Example: 0b0101 against 0b0111
        /// keeps all bits and passes; against 0b0011 only 0b0001 survives, so it fails.
        /// </summary>
        private bool _checkCanAttackVisible(int value1, int value2)
        {
            
            if((value1 & value2) != value1)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 选择效果的目标
        /// </summary>
        /// <param name="param"></param>
        /// <param name="iTargetMaks"></param>
        /// <param name="iMaxCount"></param>
        /// <param name="bSameTeam"></param>
        private List<DynamicCharactor> _FilterTarget(DataManager.SkillParam param, int iTargetMaks, int iMaxCount, int Id, bool bSameTeam)
        {
            // Checks run in order: validity, visibility, direction, state 3025, buff immunity,
            // then mask, team side, life and count cap. The first failure skips the target.
            List<DynamicCharactor> retList = new List<DynamicCharactor>();

            for( int i = 0; i < param.listTarget.Count; ++i )
            {
                SkillEffectData data = null;
                // Effect data is fetched on every iteration; a miss returns null, which callers
                // report as an invalid target list.
                TSingleton<SkillEffectDataManager>.GetInstance().GetData(Id, out data);
                if (null == data)
                {
                    return null;
                }
                DynamicCharactor target = param.listTarget[i];
                if (CharactorHelper.IsValid(target) == false)
                {
                    continue;
                }

                // The target's visible mask must be fully covered by the effect's
                // InvokeVisibleMask.
                if (!_checkCanAttackVisible(target.VisibleMask, data.InvokeVisibleMask))
                {
                    continue;
                }
                // Only matters for effects needing a hit from behind; all others pass.
                if (!_UpdateDirectionCheck(data, param.raiser, target))
                {
                    continue;
                }
                //---屏蔽无敌状态
                bool bstate = false;
                // Targets other than the raiser are kept only when GetState reports state 3025 as
                // true; the raiser is exempt from this check.
                target.GetState(3025, out bstate);
                if (false == bstate && target != param.raiser)
                {
                    continue;
                }
                //黑名单机制
                bool bMatched = false;
                // Any current buff on the target that can immunize against one of the effect's
                // dispel types excludes the target.
                IEnumerator heroListBuffEnumerator = TSingleton<CharactorBuffActionMgr>.GetInstance().GetHeroListBuff(target.InstanceID);
                while (heroListBuffEnumerator != null && heroListBuffEnumerator.MoveNext())
                {
                    DynamicActorBuff buff = heroListBuffEnumerator.Current as DynamicActorBuff;
                    if(buff.Data.CanImmuneBuff(data.BuffDispelTypeList))
                    {
                        bMatched = true;
                    }
                }
                if (bMatched)
                {
                    continue;
                }

                //1:自己，2:Boss，4:英雄，7全部目标
                if (target.InstanceID == param.raiser.InstanceID && (iTargetMaks & 1) != 0 && retList.Count < iMaxCount)
                {
                    //miss 判定到服务器动作才返回通知播受击继续
                    bool miss = CharactorHelper.CheckAndNotifyMiss(target, true, Id);
                    // The self branch needs bit 1 of the mask and room under iMaxCount, but checks
                    // neither team nor Alive. A raiser that fails it can still enter through the
                    // role-type branch when bSameTeam holds.
                    if (miss == false)
                    {
                        retList.Add(target);
                    }
                }else if (UseHeroSkillHelper.CheckAffectRoleType(target.staticData.RoleType, iTargetMaks) && retList.Count < iMaxCount)
                {
                    // The role type must match the mask, and the team side must fit the effect:
                    // allies only for team effects, other teams only for enemy effects.
                    if (bSameTeam && target.TeamID == param.raiser.TeamID)
                    {
                        
                        // Dead targets are skipped in both team branches.
                        if (true == target.Alive.Value)
                        {
                            bool miss = CharactorHelper.CheckAndNotifyMiss(target, true, Id);
                            if (miss == false)
                            {
                                retList.Add(target);
                            }
                        }
                    }
                    else if (!bSameTeam && target.TeamID != param.raiser.TeamID)
                    {
                         
                        if (true == target.Alive.Value)
                        {
                            bool miss = CharactorHelper.CheckAndNotifyMiss(target, true, Id);
                            if (miss == false)
                            {
                                retList.Add(target);
                            }
                        }
                    }
                }
            }

            // Never null here. It can be empty, for instance when the max count is 0.
            return retList;
        }

        /// <summary>
        /// 创建并且添加调用者
        /// </summary>
        /// <param name="data"></param>
        /// <returns>null：不具有添加的条件；否则为添加的调用者</returns>
        private ICommand _CreateAndAddCmd(SkillEffectData data)
        {
            // The creator decides from the data which concrete command to build; null means no
            // command exists for it and the effect fails.
            ICommand cmd = SkillEffectInvokerCreator.CreateCommand(data);
            if (null == cmd)
            {
                return cmd;
            }

            //即时类型
            if ( SkillEffectDataDefine.EInstEffectType.NONE != data.InstantType &&
                !m_dicInstInvokers.ContainsKey(data.InstantType))
            {
                // The instant type takes precedence when caching. With both types set, the first
                // command lands in the instant map. _CmplEffect then misses on the buff map and
                // creates a second command, which is stored under the buff type.
                m_dicInstInvokers.Add(data.InstantType, cmd);
            }
            else if ( data.BuffType != SkillEffectDataDefine.EBuffEffectType.NONE &&
                      !m_dicBuffInvokers.ContainsKey(data.BuffType) )
            {
                m_dicBuffInvokers.Add(data.BuffType, cmd);
            }
            else
            {
                // When both type slots are NONE or already cached, the new command is dropped and
                // null is returned.
                return null;
            }

            return cmd;
        }


	    public bool _CheckEffectShield(SkillEffectData data, DataManager.SkillParam param)
	    {
	        // Every path in this method returns true. Its work lies in claiming shields and
	        // removing absorbed targets from param.listTarget.
	        if (null == data || null == param)
	        {
	            return true;
	        }
            //(declartion: static shield damages only init.)
            if (data.InstantType == SkillEffectDataDefine.EInstEffectType.CTRL_DAMAGE ||
               data.InstantType == SkillEffectDataDefine.EInstEffectType.CTRL_DAMAGY_NO_MISS ||
               data.InstantType == SkillEffectDataDefine.EInstEffectType.CTRL_BATTLE_RESULT)
            {
                // Damage and battle-result effects are not checked against shields.
                return true;
            }
            bool bEffect = false;
            if (data.InstantType == SkillEffectDataDefine.EInstEffectType.SUMMON)
            {
                // A summon is exempt when the summoned data exists and its class is not
                // AIOT_SUMMONED. Otherwise it goes through the shield check without triggering the
                // action change.
                AICharactorData charactordata = TSingleton<AICharactorDataMgr>.GetInstance().GetCharactorData(data.GetParam(1));
                if (charactordata != null && charactordata.ObjectClass != AICharactorData.AiobjectType.AIOT_SUMMONED)
                {
                    return true;
                }
            }
            else if(data.InstantType != SkillEffectDataDefine.EInstEffectType.NONE)
            {
                // Only non-summon instant effects can interrupt the raiser's action when a shield
                // absorbs them; buff-only effects cannot.
                bEffect = true;
            }

            List<DynamicCharactor> charenconter = new List<DynamicCharactor>();
            bool breakshild = false;
            for (int i = 0; i < param.listTarget.Count; i++)
            {
                //predefinitions
                if (CharactorHelper.IsValid(param.raiser)==false || CharactorHelper.IsValid(param.listTarget[i]) == false)
                {
                    continue;
                }
                // Allies' shields never absorb; only targets on another team are checked.
                if (param.raiser.TeamID == param.listTarget[i].TeamID)
                {
                    continue;
                }
                for (int j = 0; j < param.listTarget[i].SheildList.Count; j++)
                {
                    // Once any shield has absorbed, this flag stays set for all later targets, so
                    // at most one target is removed per call. Example: A and B both hold fresh
                    // skill shields; A's absorbs and A is removed, and B's loop breaks at once, so
                    // B is kept.
                    if (breakshild == true)
                    {
                        break;
                    }
                    switch (param.listTarget[i].SheildList[j].SourceType)
                    {
                        case EDamageSourceType.EDST_ATTACK:      
                            break;
                        case EDamageSourceType.EDST_SKILL:
                            {
                                // 自己不能反自己的技能
                                if (param.SkillSourceType == 0 || param.raiser == param.listTarget[i])
                                {
                                    break;
                                }
                                // A skill shield ignores effects with SkillSourceType 0. Otherwise
                                // it absorbs under the same claim rule as CheckShildByID.
                                if (param.listTarget[i].SheildList[j].TargetSourceID == 0 || param.listTarget[i].SheildList[j].TargetSourceID == param.SkillIntanceID)
                                {
                                    param.listTarget[i].SheildList[j].TargetSourceID = param.SkillIntanceID;
                                    if (false == charenconter.Contains(param.listTarget[i]))
                                    {
                                        charenconter.Add(param.listTarget[i]);
                                    }
                                    breakshild = true;
                                }
                                break;
                            }
                        case EDamageSourceType.EDST_RETURN:
                            break;
                    }
                }
            }
            // Removal happens after the loop so the indexed walk over listTarget is not disturbed.
            for (int i = 0;i < charenconter.Count; i++)
            {
                param.listTarget.Remove(charenconter[i]);
            }
            // The action change happens only for an instant effect that was actually absorbed by
            // at least one shield.
            if (bEffect == true && charenconter.Count > 0)
            {
                _ContextChangeState(param);
            }
            return true;
	    }
        private void _ContextChangeState(DataManager.SkillParam param)
        {
            if (null == param)
            {
                return;
            }

            // SkillSourceType also serves as the skill ID for the model lookup below, so
            // non-positive values have no skill to interrupt.
            if(param.SkillSourceType <= 0)
                return;

            if (!CharactorHelper.IsValid(param.raiser))
            {
                return;
            }

            // Only the main hero's action is interrupted.
            if (param.raiser.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return;
            }

            //仅仅被攻击时，主动打断技能状态
            Actor.HeroSkillModel heroSkillData = param.raiser.GetSkillModelBySkillID(param.SkillSourceType);
            if (null == heroSkillData || null == heroSkillData.Model)
            {
                return;
            }

            // Only active skills released as a buff are interrupted. Action status 0 is requested
            // as a server-sourced change through the level event system.
            if (heroSkillData.Model.ReleaseType == xGameData.Skill.SkillModelDefine.ESkillReleaseType.BUFF &&
                heroSkillData.Model.OprationType == SkillModelDefine.ESkillOperationType.ACTIVE)
            {
                ChangeActionArgs eventArgs = TEventArgs<ChangeActionArgs>.AutoCreate();
                eventArgs.actionStatus = 0;
                eventArgs.source = RequestSource.RS_SERVER;

                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, param.raiser, eventArgs);
            }
            
        }

        /// <summary>
        /// 调用公共技能效果，多个目标
        /// </summary>
        /// <param name="data"></param>
        /// <param name="param"></param>
        private bool _CmplEffect(SkillEffectData data, DataManager.SkillParam param)
        {
            // Missing data is treated as nothing to do and reported as success.
            if (null == data)
            {
                return true;
            }

            if (null == param.raiser)
            {
                DevDebug.LogError(string.Format("Invoke skill effect {0} fail to find data  {1} ", data.BuffType, data.InstantType));
                return false;
            }

			// Runs before command lookup, so commands see a target list with absorbed targets
			// already removed.
			if(!_CheckEffectShield(data,param))
            {
                return false;
            }

            //创建调用者
            ICommand cmd = null;
            // The buff type is looked up before the instant type. When neither is set, cmd stays
            // null and the effect fails.
            if (SkillEffectDataDefine.EBuffEffectType.NONE != data.BuffType)
            {
                if (!m_dicBuffInvokers.TryGetValue(data.BuffType, out cmd))
                {
                    cmd = _CreateAndAddCmd(data);
                }
            }
            else if (SkillEffectDataDefine.EInstEffectType.NONE != data.InstantType)
            {
                if (!m_dicInstInvokers.TryGetValue(data.InstantType, out cmd))
                {
                    cmd = _CreateAndAddCmd(data);
                }
            }

            if (null == cmd)
            {
                return false;
            }

            // The result is the command's own result for the shared data and per-call param.
            return cmd.Do(data, param);
        }

        protected bool _UpdateDirectionCheck(SkillEffectData data, DynamicCharactor raiser,   DynamicCharactor target)
        {
            // Effects without the backward condition pass every target.
            if(data.ExtraCondition != SkillEffectDataDefine.EEffectExtraCondition.EBackward)
            {
                return true;
            }
            if( data.ExtraCondition == SkillEffectDataDefine.EEffectExtraCondition.EBackward )
            {
                //---计算攻击角度，角度判定-夹角  ，  target的背后的位置为发射原点
                Vector3 Targetfront = target.transform.forward;
                // Vector from target to raiser, compared against the target's facing.
                Vector3 attacknorm = raiser.transform.position - target.transform.position;

                // Vector3.Angle gives 0 to 180 degrees. Example: a raiser straight behind the
                // target gives 180, which passes; one straight ahead gives 0, which fails.
                float Angle = Vector3.Angle( Targetfront, attacknorm );
                int value = 75;
                // The threshold comes from the combat global parameter, with 75 degrees used when
                // it is missing.
                if (!TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(DataManager.GlobalDefine.LUA_PARAM_BACKWARD_ANGLE, out value))
                {
                    value = 75;
                }
                // The raiser must be strictly more than the threshold away from the target's
                // facing. At exactly 75 the check fails.
                if (Angle > value)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
     }
}
