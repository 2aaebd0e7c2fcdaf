/*
 * Each fixed step, finds characters touching the AI object and fires its collision effects on
 * them. Candidates come from a circle test or a short forward rectangle, and are filtered by alive
 * flag, state 3025, a team rule relative to the master, and optionally by whether they were
 * already hit. For each accepted target, the AI manager is asked for a '|'-separated list of skill
 * effect IDs through the static data's Lua path, and each ID is invoked on that target.
 * Context.CollidCount counts hits, and the controller finishes once it reaches MaxCollisionCount.
 * OnAddToSecne must run before updates do anything, since it sets the state to Running, resets the
 * count and hooks move-state changes that clear the hit list.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using UnityEngine.Events;

namespace selneRo.AIObject.AICharactorController.ConcreteController.CollisionController
{
    /// <summary>
    /// Pool type for this controller; Dispose hands instances back through the generic TPoolClass
    /// Recycle.
    /// </summary>
    internal class AICharactorCollisionControllerPool : TPoolClass<AICharactorCollisionController>
    {
        public AICharactorCollisionControllerPool():base()
        {

        }
    }

    internal class AICharactorCollisionController : AbstructAICharactorController
    {
        /// <summary>
        /// Length of the forward rectangle in front of the object, also passed to FindActorInRect
        /// as its last size argument.
        /// </summary>
        protected static float EPLSION_DISTANCE = 1f;
        protected static string LUA_FUNC_NAME = "OnCollision";

        /// <summary>
        /// Only the circle test checks role types against this mask. RestoreCollision fills it from
        /// static data, and SetCollisionMask overrides it until the next restore.
        /// </summary>
        protected int                   m_CollisionMask = 0;
        protected AICharactorData.CollidTeamType m_ColTeamType;

        /// <summary>
        /// Starts Finished, so FixedUpdate does nothing until OnAddToSecne switches it to Running.
        /// </summary>
        protected AICharactorControllerDefine.UpdateState                          m_state = AICharactorControllerDefine.UpdateState.Update_Finished;

        /// <summary>
        /// Instance IDs already hit. It is filled only when CollidSamePlayer is false and emptied
        /// whenever the move state turns non-stop.
        /// </summary>
        protected List<int>                                                   m_listCollidCharactors = new List<int>();

        /// <summary>
        /// Scratch candidate list reused every step; it is cleared before the search and again
        /// after processing.
        /// </summary>
        protected List<DynamicCharactor>        m_tempList = new List<DynamicCharactor>();


        public AICharactorCollisionController() : base()
        {

        }

        /// <summary>
        /// Passes false to the base and does its own recycling afterwards, once the lists and mask
        /// are reset.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);

            m_listCollidCharactors.Clear();
            m_tempList.Clear();
            m_CollisionMask = 0;
            if (bShouldRecycle)
            {
                TPoolClass<AICharactorCollisionController>.Recycle(this);
            }
        }

        /// <summary>
        /// Without a context it returns early and the state stays Finished. Otherwise it resets the
        /// hit count and registers the move-state listener. RestoreCollision then overwrites any
        /// mask or team set earlier through the setters.
        /// </summary>
        public override void OnAddToSecne(SummonInstAIAddToSceneParam paramters)
        {
            if(Context == null)
            {
                return;
            }

            this.InitAIParam(paramters);
            this.Context.CollidCount.Value = 0;
            this.Context.MoveStateID.AddListener(_OnMoveStateChanged);

            m_state = AICharactorControllerDefine.UpdateState.Update_Running;

            RestoreCollision();      
        }

        /// <summary>
        /// Takes effect on the next step and lasts until RestoreCollision runs again.
        /// </summary>
        public void SetCollisionMask(int mask)
        {
            m_CollisionMask = mask;
        }

        public void SetCollisionTeam(AICharactorData.CollidTeamType teamtype)
        {
            this.m_ColTeamType = teamtype;
        }

        public void RestoreCollision()
        {
            if (this.Context != null && this.Context.staticData != null)
            {
                this.m_CollisionMask = this.Context.staticData.CollisionMask;
                this.m_ColTeamType   = this.Context.staticData.CollidTeam;
            }
        }

        /// <summary>
        /// Returns (int)m_state: 0 to keep running, 1 when finished. The do/while(false) lets each
        /// check break out to the shared cleanup. A missing context, a finished base or an already
        /// finished state ends with Finished. A missing master, PVP mode or no candidates only
        /// skips this step and stays Running.
        /// </summary>
        public override int FixedUpdate(float fElpaseTime)
        {
            do
            {
                if (this.Context == null)
                {
                    m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                    break;
                }

                if (base.FixedUpdate(fElpaseTime) == (int)AICharactorControllerDefine.UpdateState.Update_Finished)
                {
                    m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                    break;
                }

                if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
                {
                    break;
                }     

                // Team rules below compare candidates against this master character.
                DynamicCharactor master = this.Context.GetContext();
                if (master == null)
                {
                    break;
                }

                // 如果是竞技场或者匹配战，就不做碰撞判定
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                {
                    break;
                }

                m_tempList.Clear();

                if(Context.staticData.CollidType == AICharactorData.CollidRangeType.Range_Circle)
                {
                    // The circle test filters on m_CollisionMask and on the alive flag.
                    DynamicCharactorMgr.GetInstance().GetActorByFilterFun((charactor) =>
                    {
                        bool bAffect = UseHeroSkillHelper.CheckAffectRoleType(charactor.staticData.RoleType, m_CollisionMask);
                        if (bAffect  && charactor.Alive.Value)
                        {
                            // Measures the distance from the collision dummy, using the Collsion
                            // size and collider height, to the candidate, using its radius and
                            // height scaled by CombateData.Scale. Any result at or below 0.1
                            // counts, so 0.05 is a hit and 0.2 is not.
                            float distance = xGameObjectUtility.Vector3To2DistanceWithBound(Context.CollisionDummytransform.position, Context.staticData.Collsion, Context.colliderHigh, charactor.transform.position
                                                                                                    , charactor.colliderRaidus, charactor.colliderHigh * charactor.CombateData.Scale);

                            if (distance <= 0.1)
                            {
                                return true;
                            }
                        }
                        return false;
                    }, m_tempList);
                }
                else if (Context.staticData.CollidType == AICharactorData.CollidRangeType.Range_Rectangle)
                {
                    // One unit ahead along forward. At (2,0,3) facing +x this gives (3,0,3), and
                    // the rectangle runs between the two x/z points with CollidExtraRange. This
                    // path applies no role mask or alive filter, so the loop's alive check does
                    // the filtering here.
                    Vector3 forwardPosition = Context.transform.forward * EPLSION_DISTANCE + Context.transform.position;
                    m_tempList.Clear();

                    Vector3 start = Context.transform.position;
                    UseHeroSkillHelper.FindActorInRect(start.x, Context.transform.position.z, forwardPosition.x, forwardPosition.z, Context.staticData.CollidExtraRange, EPLSION_DISTANCE, m_tempList);

                }


              
                // No candidates ends the step but keeps the state Running.
                if (m_tempList.Count == 0)
                {
                    break;
                }

                for (int i = 0; i < m_tempList.Count; ++i)
                {
                    if(!m_tempList[i].Alive.Value)
                    {
                        continue;
                    }

                    bool bHasState = false;
                    // Candidates without state 3025 are never collided with.
                    m_tempList[i].GetState(3025, out bHasState);
                    if(!bHasState)
                    {
                        continue;
                    }

                    // MasterSelf accepts only the master itself, EnemyTeam only other teams, and
                    // SameTeam only the master's team; any other team type applies no team filter.
                    if(m_ColTeamType == AICharactorData.CollidTeamType.MasterSelf)
                    {
                        //先判定自己
                        if (m_tempList[i].InstanceID != master.InstanceID)
                        {
                            continue;
                        }
                    }
                    else if(m_ColTeamType == AICharactorData.CollidTeamType.EnemyTeam)
                    {
                        // 判定阵营
                        if (m_tempList[i].TeamID == master.TeamID)
                        {
                            continue;
                        }
                    }
                    else if(m_ColTeamType == AICharactorData.CollidTeamType.SameTeam)
                    {
                        if (m_tempList[i].TeamID != master.TeamID)
                        {
                            continue;
                        }
                    }
                    
                    // With CollidSamePlayer false, each character is hit once until the list is
                    // cleared by movement resuming or by ClearCollid. With it true, the same
                    // character can be hit again on every step.
                    if(!Context.staticData.CollidSamePlayer && _HasCollid(m_tempList[i].InstanceID))
                    {
                        continue;
                    }

                    _CmpLua(m_tempList[i]);

                    if(!Context.staticData.CollidSamePlayer)
                    {
                        // Recorded after the effects fire, so a repeat within the same candidate
                        // list is also refused.
                        m_listCollidCharactors.Add(m_tempList[i].InstanceID);
                    }

                    // The count rises even when the lookup returned no effects. With
                    // MaxCollisionCount 3, the third hit finishes the controller and breaks out,
                    // leaving any remaining candidates unprocessed. A maximum of 0 or less
                    // finishes on the first hit.
                    this.Context.CollidCount.Value += 1;
                    if (this.Context.CollidCount.Value >= Context.staticData.MaxCollisionCount)
                    {
                        m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                        break;
                    }
                }
            } while (false);

            m_tempList.Clear();

            return (int)m_state;
        }
    
        /// <summary>
        /// Any state other than Stop, such as 1 (Moving/Run), empties the hit list, so the same
        /// characters can be hit again on each new movement.
        /// </summary>
        protected void _OnMoveStateChanged(int iCur, int iLast)
        {
            if(Context == null)
            {
                return;
            }
            if(iCur != (int)AICharactorControllerDefine.MoveState.MoveState_Stop)
            {
                lock (m_listCollidCharactors)
                {
                    m_listCollidCharactors.Clear();
                }
            }
        }

        public void ClearCollid()
        {
            m_listCollidCharactors.Clear();
        }

        /// <summary>
        /// Stays false while CollidSamePlayer is true, since nothing is recorded then.
        /// </summary>
        public bool HasCollided()
        {
            return m_listCollidCharactors.Count > 0;
        }

        protected bool _HasCollid(int iCharactorID)
        {
            return m_listCollidCharactors.FindIndex((int instanceID) => { return instanceID == iCharactorID; }) != -1;
        }

        /// <summary>
        /// Invokes the effects listed for this hit on one target. Any exception inside is logged
        /// and swallowed, so the caller still counts the collision.
        /// </summary>
        protected void _CmpLua(DynamicCharactor target)
        {
            try
            {
                // Adds one because the caller increments CollidCount only after this call; the
                // first hit passes 1.
                int CurCount = this.Context.CollidCount.Value + 1;
                string sRes = string.Empty;

                AICharactorManger.GetInstance().GetOnCollisionAIParam(this.Context.staticData.LuaPath, this.Context.InstanceID, this.Context.staticData.RoleID, CurCount, this.Context.MoveDistance, out sRes);
                // An empty or null result means no effects for this hit; the target is then not
                // added to the AI object's collision targets either.
                if (sRes == null || sRes == string.Empty)
                {
                    return;
                }

                // Every effect receives this single parameter, with the master as raiser, the AI
                // object's position as both locations, and just this target.
                SkillParam combatData = SkillParam.AutoCreate();
                combatData.raiser = this.Context.GetContext();
                combatData.loc = this.Context.transform.position;
                combatData.Targetloc = this.Context.transform.position;
                combatData.listTarget.Add(target);

                if (this.Context != null)
                {
                    this.Context.AddCollisionTarget(target);
                }

                // When m_param is set, its skill source type and instance ID are copied so the
                // effects are tied to the originating skill.
                if (m_param != null)
                {
                    combatData.SkillSourceType = m_param.skillParam.SkillSourceType;
                    combatData.SkillIntanceID = m_param.skillParam.SkillIntanceID;
                }


                // For example, "101|102" invokes effect 101 and then 102. A non-numeric or empty
                // piece, as in a trailing '|', makes int.Parse throw, so later IDs are skipped
                // while effects already invoked remain.
                string[] effectIDs = sRes.Split('|');

                for (int i = 0; i < effectIDs.Length; ++i)
                {
                    int iSkillEffectID = int.Parse(effectIDs[i]);

                    TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(iSkillEffectID, combatData);
                }
            }
            catch(Exception e)
            {
                DevDebug.LogError(string.Format("调用AI {0} 碰撞回调失败 {1}", this.Context.staticData.RoleID , e));
                return;
            }
        

        }
    }

}
