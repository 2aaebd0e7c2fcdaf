/*
 * Chooses a target for an AI object. Each Update, at most once per interval, it gathers live
 * candidates that pass the state flag, team and role-mask filters within FindTargetRadius of the
 * object's collision point, then applies the configured first-target rule to set Context.Target.
 * OnAddToSecne is the only place that switches the reported state to running; with
 * TargetMaxCounter 0 or less it stays finished. A level event listener is added in _OnSetContext
 * and removed in _OnRemoveContext, and it lets an outside event force the target for one matching
 * AI. Instances are pooled, and Dispose resets the timer and the scratch list before recycling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameEngine.Charactor;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.AIObject.AICharactorController.ConcreteController.LifeController
{
    /// <summary>
    /// Pool for this controller type; Dispose returns instances to it through TPoolClass Recycle
    /// when asked.
    /// </summary>
    internal class AICommonTargetControllerPool : TPoolClass<AICommonTargetController>
    {
        public AICommonTargetControllerPool()
            : base()
        {

        }
    }

    /// <summary>
    /// Picks Context.Target from the candidates in range, following the first-target rule, and can
    /// be overridden by level events.
    /// </summary>
    internal class AICommonTargetController : AbstructAICharactorController
    {
        /// <summary>
        /// Seconds left before the next search. It starts at 0, so the first Update after creation
        /// or Dispose searches at once.
        /// </summary>
        protected float                 m_fUpdateInterval = 0;
        /// <summary>
        /// The value Update reports. Only OnAddToSecne sets it to running.
        /// </summary>
        protected AICharactorControllerDefine.UpdateState m_state = AICharactorControllerDefine.UpdateState.Update_Finished;

        /// <summary>
        /// Scratch list shared by every search. It is cleared before filling and again on exit, so
        /// candidates never carry over between frames.
        /// </summary>
        protected List<DynamicCharactor> tmpTargetlist = new List<DynamicCharactor>();


        /// <summary>
        /// The search runs at most once per 0.05 seconds.
        /// </summary>
        protected static float UPDATE_INTERVAL = 0.05f;

        public AICommonTargetController()
            : base()
        {

        }

        /// <summary>
        /// The interval is reset so a pooled instance searches on its first update.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            m_fUpdateInterval = 0;

            tmpTargetlist.Clear();
            
            // The base gets false so that the object is recycled once, by this type's pool below.
            base.Dispose(false);

            if (bShouldRecycle)
            {
                TPoolClass<AICommonTargetController>.Recycle(this);
            }
        }

        public override void OnAddToSecne(SummonInstAIAddToSceneParam paramters)
        {
            if(Context == null)
            {
                return;
            }

            // With TargetMaxCounter 0 or less the state stays finished and no search happens.
            if(Context.staticData.TargetMaxCounter <= 0)
            {
                return;
            }
            // The parameter is kept only after the counter check, so a placement that can hold no
            // targets keeps no parameter.
            this.InitAIParam(paramters);
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
        }

        protected override void _OnSetContext(AICharactor context)
        {
            base._OnSetContext(context);

            // Registered for each context set and removed in _OnRemoveContext, so handlers do not
            // pile up.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, this._ChangeTarget);

        }

        protected override void _OnRemoveContext(AICharactor context)
        {
            base._OnRemoveContext(context);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, this._ChangeTarget);
           
        }

        /// <summary>
        /// Returns running while waiting out the interval. Otherwise it returns the current
        /// m_state, whether or not a search ran.
        /// </summary>
        public override int Update(float fElpaseTime)
        {
            do
            {
                // The search also stops while TargetCount is 0 or less.
                if (base.Update(fElpaseTime) != (int)AICharactorControllerDefine.UpdateState.Update_Running || this.Context == null || Context.TargetCount.Value <= 0)
                {
                    break;
                }

                // For example, an elapsed time of 0.02 after a reset leaves 0.03, so the search
                // waits for the next frame.
                m_fUpdateInterval -= fElpaseTime;
                // Comparing against float.Epsilon instead of 0 treats a tiny leftover as expired.
                if (m_fUpdateInterval > float.Epsilon)
                {
                    return (int)AICharactorControllerDefine.UpdateState.Update_Running;
                }

                // The interval is reset before the master check, so a missing master also waits
                // 0.05 seconds before the next try.
                m_fUpdateInterval = UPDATE_INTERVAL;
                DynamicCharactor master = this.Context.GetContext();
                if (master == null)
                {
                    break;
                }

                tmpTargetlist.Clear();
                // Filter order per character: alive, state 3025 true, master shortcut, team, then
                // role mask and radius.
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((charactor) =>
                {
                    if (!charactor.Alive.Value)
                    {
                        return false;
                    }
                    bool bHasState = false;
                    charactor.GetState(3025, out bHasState);
                    if (!bHasState)
                    {
                        return false;
                    }

                    // When TargetMasker is 0 the master is accepted before any team or range test.
                    if (charactor.InstanceID == master.InstanceID)
                    {
                        if (Context.staticData.TargetMasker == 0)
                        {
                            return true;
                        }
                    }

                    // Team types other than these two apply no team filter. Under EnemyTeam the
                    // master is dropped here unless the TargetMasker 0 shortcut above took it.
                    if (Context.staticData.TargetTeamType == AICharactorData.CollidTeamType.EnemyTeam)
                    {
                        // 判定阵营
                        if (charactor.TeamID == master.TeamID)
                        {
                            return false;
                        }
                    }
                    else if (Context.staticData.TargetTeamType == AICharactorData.CollidTeamType.SameTeam)
                    {
                        if (charactor.TeamID != master.TeamID)
                        {
                            return false;
                        }
                    }


                    // The range test uses the same bound-to-bound distance as the collision
                    // controller, against FindTargetRadius.
                    bool bAffect = UseHeroSkillHelper.CheckAffectRoleType(charactor.staticData.RoleType,  Context.staticData.TargetMasker);
                    float distance = xGameObjectUtility.Vector3To2DistanceWithBound(Context.CollisionDummytransform.position , Context.staticData.Collsion, Context.colliderHigh, charactor.transform.position
                                                                                ,charactor.colliderRaidus, charactor.colliderHigh * charactor.CombateData.Scale);
                    // Both tests must pass. The distance is computed even when the role mask
                    // already fails.
                    if ( bAffect && distance <= Context.staticData.FindTargetRadius )
                    {
                        return true;
                    }

                    return false;
                }, tmpTargetlist);
              
                // An empty candidate list leaves the current target unchanged.
                if( tmpTargetlist.Count <= 0)
                {
                    tmpTargetlist.Clear();
                    return (int)m_state;
                }



                // The rules are checked in this order. A rule value that matches none of them
                // leaves the choice to the random fallback below.
                if(Context.staticData.FristTargetRule == AICharactorData.FristFindTargetRule.Target_Random)
                {
                    // This break leaves the target unchanged and also skips the random fallback
                    // below.
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE && UseHeroSkillHelper.IsServerHeroTestID(this.Context.GetContext().staticData.RoleID))
                    {
                        break;
                    }

                    // A new Random is created on each search and is seeded from the clock.
                    System.Random rd = new System.Random();
                    int randomFind = rd.Next(0, tmpTargetlist.Count);

                    Context.Target.Value = tmpTargetlist[randomFind];
                }
                else if(Context.staticData.FristTargetRule == AICharactorData.FristFindTargetRule.Target_Soldier)
                {
                    // 如果是竞技场或者匹配战并且没有使用服务器的技能就不处理
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE && UseHeroSkillHelper.IsServerHeroTestID(this.Context.GetContext().staticData.RoleID))
                    {
                        // As in the random rule, this break skips the fallback too, so in that
                        // mode the target stays as it was.
                        break;
                    }
                    // The first MONSTER in list order wins. That order is whatever
                    // GetActorByFilterFun produced.
                    for (int i = 0; i < tmpTargetlist.Count; ++i)
                    {
                        if (tmpTargetlist[i].staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MONSTER)
                        {
                            Context.Target.Value = tmpTargetlist[i];
                            break;
                        }
                    }
                }
                else if(Context.staticData.FristTargetRule == AICharactorData.FristFindTargetRule.Target_Build)
                {
                    // 如果是竞技场或者匹配战并且没有使用服务器的技能就不处理
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE && UseHeroSkillHelper.IsServerHeroTestID(this.Context.GetContext().staticData.RoleID))
                    {
                        break;
                    }
                    for (int i = 0; i < tmpTargetlist.Count; ++i)
                    {
                        if (tmpTargetlist[i].staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.BUILD)
                        {
                            Context.Target.Value = tmpTargetlist[i];
                            break;
                        }
                    }
                }
                else if(Context.staticData.FristTargetRule == AICharactorData.FristFindTargetRule.MasterChoose)
                {
                    // The master is picked only if it passed the filters above. This rule has no
                    // combat-mode check.
                    for (int i = 0; i < tmpTargetlist.Count; ++i)
                    {
                        if (tmpTargetlist[i].InstanceID == master.InstanceID)
                        {
                            Context.Target.Value = tmpTargetlist[i];
                            break;
                        }
                    }
                }
                else if(Context.staticData.FristTargetRule == AICharactorData.FristFindTargetRule.Target_Hero)
                {
                    // 如果是竞技场或者匹配战并且没有使用服务器的技能就不处理
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE && UseHeroSkillHelper.IsServerHeroTestID(this.Context.GetContext().staticData.RoleID))
                    {
                        break;
                    }
                    for (int i = 0; i < tmpTargetlist.Count; ++i)
                    {
                        if (tmpTargetlist[i].staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO)
                        {
                            Context.Target.Value = tmpTargetlist[i];
                            break;
                        }
                    }
                }
                else if (Context.staticData.FristTargetRule == AICharactorData.FristFindTargetRule.Target_NearMaster)
                {
                    // 如果是竞技场或者匹配战并且没有使用服务器的技能就不处理
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE && UseHeroSkillHelper.IsServerHeroTestID(this.Context.GetContext().staticData.RoleID))
                    {
                        break;
                    }
                    //选取组中距离自身最近的
                    tmpTargetlist.Sort((actor1, actor2) =>
                    {
                        float distance1 = Vector3.Distance(actor1.transform.position, Context.transform.position);
                        float distance2 = Vector3.Distance(actor2.transform.position, Context.transform.position);
                        return distance1.CompareTo(distance2);
                    });
                   
                    if (tmpTargetlist.Count > 0)
                    {
                        Context.Target.Value = tmpTargetlist[0];
                    }
                }
                else if (Context.staticData.FristTargetRule == AICharactorData.FristFindTargetRule.Target_MasterTarget)
                {
                    // The master's CurrentEnemy is used even if it is not among the filtered
                    // candidates, and this rule has no combat-mode check.
                    if (this.Context.GetContext() != null && this.Context.GetContext().CurrentEnemy != null)
                    {
                        Context.Target.Value = this.Context.GetContext().CurrentEnemy;
                    }
                }
                // If the rule picked nothing and there is no earlier target, a random candidate is
                // taken. The list is known to be non-empty at this point.
                if (Context.Target.Value == null)
                {
                    // The upper bound of Next is exclusive. With 3 candidates the index is 0, 1 or
                    // 2.
                    System.Random rd = new System.Random();
                    int randomFind = rd.Next(0, tmpTargetlist.Count);

                    Context.Target.Value = tmpTargetlist[randomFind];

                }
            } while (false);

            // Every path through the loop ends here, so the scratch list is empty between calls.
            tmpTargetlist.Clear();

            return (int)m_state;
        }


        /// <summary>
        /// Level event that forces a target, but only for the AI whose ID matches. An unknown
        /// target ID is ignored.
        /// </summary>
        private void _ChangeTarget(object sender, EventArgs e)
        {
            // Events carrying other argument types are ignored.
            AIObjectTargetEvent _evt = e as AIObjectTargetEvent;
            if(_evt == null)
            {
                return;
            }
            // The event's iAIRoleID is compared with this object's AIIntanceID. Every controller
            // listens, but only the matching one acts.
            if (Context.AIIntanceID != _evt.iAIRoleID)
            {
                return;
            }

            // The target is found by instance ID. If it is not found, the current target stays.
            DynamicCharactor EnemyTarget = DynamicCharactorMgr.GetInstance().FindCharactor(_evt.iTargetID);
            if (EnemyTarget != null)
            {
                Context.Target.Value = EnemyTarget;
            }
 

        }
    }

}
