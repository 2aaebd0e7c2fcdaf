/*
 * Chooses and switches the current enemy for its actor. It listens for hit events to learn when an
 * allied hero is struck by an enemy hero, and offers checks plus steps that return NodeResult. A
 * hit event opens a one-second help window and stores the attacking hero in hatredTarget;
 * TryToHelpHero then targets that attacker if it is within sight range. The other steps search
 * enemies in sight, sorted nearest first into the shared targeList. Every successful switch goes
 * through _SetTargetTo, which turns the actor and, when connected, reports the new direction to
 * the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using React;
using xGameUtility;
using xGameData.Charactor;
using xGameData.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System.Runtime;
using selneRo.Project.Assets.Scripts.Utility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    public class ReactSoldierBehaviour : ReatSampleBehaviour
    {
        /// <summary>
        /// True during the one-second window after an enemy hero hits an allied hero. hatredTarget
        /// is set along with it, and both are cleared together.
        /// </summary>
        bool heroCallForHelp = false;
        DynamicCharactor hatredTarget;

        /// <summary>
        /// Scratch list shared by the search methods; GetEnemyListInSightRange clears and refills
        /// it.
        /// </summary>
        List<DynamicCharactor> targeList = new List<DynamicCharactor>();

        public ReactSoldierBehaviour()
        {
        }

        /// <summary>
        /// Subscribes to ELE_HIT_TARGET, and OnDestroy removes the same handler, so the two must
        /// stay matched.
        /// </summary>
        protected override void Start()
        {
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnAttemptAttackOther);
        }

        protected override void OnDestroy()
        {
            m_actor = null;
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnAttemptAttackOther);
        }

        /// <summary>
        /// Orders actors by straight-line distance to this actor, nearest first. Equal distances
        /// compare as 0, and List.Sort is not stable, so their order is unspecified.
        /// </summary>
        private int _CompareFn(DynamicCharactor actor1, DynamicCharactor actor2)
        {
            float fDist1 = Vector3.Distance(actor1.transform.position, m_actor.transform.position);
            float fDist2 = Vector3.Distance(actor2.transform.position, m_actor.transform.position);
            return fDist1.CompareTo(fDist2);
        }

        /// <summary>
        /// Leaves targeList empty when the actor cannot be resolved.
        /// </summary>
        private void GetEnemyListInSightRange()
        {
            targeList.Clear();
            if (!_CheckAndInit())
            {
                return;
            }

            DynamicCharactorMgr.GetInstance().getEnemyByFilter_EnemyInSightRange(targeList, m_actor);
            targeList.Sort(_CompareFn);
        }


        public bool HeroCallForHelp()
        {
            return heroCallForHelp;
        }



        /// <summary>
        /// Only reports whether any enemy is in sight; the list is cleared when something was
        /// found.
        /// </summary>
        public bool IsEnemyInSightRange()
        {
            if (!_CheckAndInit())
            {
                return false;
            }

            DynamicCharactorMgr.GetInstance().getEnemyByFilter_EnemyInSightRange(this.targeList, this.m_actor);

            if (targeList.Count > 0)
            {
                targeList.Clear();
                return true;
            }

            return false;
        }


     
        public IEnumerator<NodeResult> FindTargetInSightRange()
        {
            bool bCanChange = false;
            m_actor.GetState((int)xCharactorDefine.EActorStateType.eASTATE_CanAttack, out bCanChange);
            if (!bCanChange)
            {
                yield return NodeResult.Failure;
            }  

            bool findResult = false;
         
            GetEnemyListInSightRange();

            if (targeList != null)
            {
                // Prefers the first NPC-role enemy in distance order when the
                // eASTATE_CanSwitchAttack state allows it. For example, a hero at 3 units and an
                // NPC at 6 give the NPC when switching is allowed; otherwise the fallback below
                // picks the hero.
                for (int iIndex = 0; iIndex < targeList.Count; iIndex++)
                {
                    if (targeList[iIndex].staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTOR_NPC)
                    {
                        bCanChange = false;
                        m_actor.GetState((int)xCharactorDefine.EActorStateType.eASTATE_CanSwitchAttack, out bCanChange);
                        if (bCanChange)
                        {
                            m_actor.ChangeCurrentEnemy(targeList[iIndex], false);
                            findResult = true;
                            break;
                        }
                        

                    }
                }

                // Falls back to the nearest enemy, with success taken from ChangeCurrentEnemy.
                if (false == findResult && targeList.Count > 0)
                {
                    findResult = m_actor.ChangeCurrentEnemy(targeList[0], false);
                }
            }
            
            targeList.Clear();

            yield return findResult == false ? NodeResult.Failure : NodeResult.Success;
        }



        /// <summary>
        /// Wraps _FindCloserTarget as a one-step enumerator; the next two steps wrap their helpers
        /// the same way.
        /// </summary>
        public IEnumerator<NodeResult> FindCloserTarget()
        {
            yield return _FindCloserTarget() == false ? NodeResult.Failure : NodeResult.Success;
        }


        public IEnumerator<NodeResult> FindCloserTargetWhoAttackMe()
        {
            yield return _FindCloserTargetWhoAttackMe() == false ? NodeResult.Failure : NodeResult.Success;
        }



        public IEnumerator<NodeResult> TryToHelpHero()
        {
            bool result = this._TryToHelpHero();
            yield return result == false ? NodeResult.Failure : NodeResult.Success;
        }

        /// <summary>
        /// Acts only when an enemy hero hits a hero on this actor's team while this actor is alive.
        /// Other hits, unknown ids and events that are not HitTargetArgs are ignored.
        /// </summary>
        void _OnAttemptAttackOther(object eventHolder, EventArgs e)
        {
            HitTargetArgs attackEventArgs = e as HitTargetArgs;
            if (attackEventArgs == null)
            {
                return;
            }

            if (!_CheckAndInit())
            {
                return;
            }

            if (!m_actor.Alive.Value)
            {
                return;
            }

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(attackEventArgs.AttackerID);
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(attackEventArgs.DefencerID);

            if (attacker == null || defencer == null )
            {
                return;
            }
            if (defencer.TeamID != m_actor.TeamID || defencer.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.EACTOR_HERO)
            {
                return;
            }
            if (attacker.TeamID == m_actor.TeamID)
            {
                return;
            }
            
            if (attacker.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTOR_HERO)
            {
                this.hatredTarget = attacker;

                _HeroCallForHelp();
            }
        }

        /// <summary>
        /// Restarts the window on each new call by stopping any running _WaitForClear by name
        /// first. For example, hits at 0 s and 0.6 s keep the flag set until about 1.6 s.
        /// </summary>
        void _HeroCallForHelp()
        {

            if (heroCallForHelp)
            {
                StopCoroutine("_WaitForClear");
            }
            StartCoroutine("_WaitForClear");
        }

        /// <summary>
        /// Sets the flag for one second, then clears both it and hatredTarget.
        /// </summary>
        IEnumerator _WaitForClear()
        {
            heroCallForHelp = true;
            yield return new WaitForSeconds(1f);
            heroCallForHelp = false;
            hatredTarget = null;
        }

        /// <summary>
        /// Fails when no attacker is stored. It uses centre distance against staticData.SightRange,
        /// not the bound-adjusted distance that the other searches use.
        /// </summary>
        bool _TryToHelpHero()
        {
            if (!_CheckAndInit() || hatredTarget == null )
            {
                return false;
            }

            float fDistance = Vector3.Distance(m_actor.transform.position, hatredTarget.transform.position);
            if (fDistance <= m_actor.staticData.SightRange)
            {
                return this._SetTargetTo(hatredTarget);
            }

            return false;
        }
        

        /// <summary>
        /// Switches to the first enemy, in centre-distance order, whose bound distance is at or
        /// below that of the current enemy; a tie also switches. If that switch is refused, it
        /// returns false at once without trying later entries.
        /// </summary>
        bool _FindCloserTarget()
        {
            if (!_CheckAndInit())
            {
                return false;
            }

            if (m_actor.CurrentEnemy == null)
            {
                return false;
            }

            GetEnemyListInSightRange();
            if (targeList == null)
            {
                return false;
            }

            
            float fDistCur = xGameObjectUtility.DistanceWithBound(m_actor.transform.position, m_actor.colliderRaidus,
                m_actor.CurrentEnemy.transform.position, m_actor.CurrentEnemy.colliderRaidus);
            
            for (int iIndex = 0; iIndex < targeList.Count; iIndex++)
            {
                if (targeList[iIndex].InstanceID == m_actor.CurrentEnemy.InstanceID)
                {
                    continue;
                }

                float fDist = xGameObjectUtility.DistanceWithBound(m_actor.transform.position, m_actor.colliderRaidus, 
                                                        targeList[iIndex].transform.position, targeList[iIndex].colliderRaidus);
                
                // The list is sorted by centre distance but compared by bound distance, so the
                // chosen enemy need not be the one with the smallest bound distance.
                if (fDist <= fDistCur)
                {
                    return this._SetTargetTo(targeList[iIndex]);
                }
            }
            
            return false;
        }


        /// <summary>
        /// Works like _FindCloserTarget, but a candidate must have this actor as its CurrentEnemy,
        /// have a LevelEventFSMController in the ATTACKING state, and pass DistanceInScopeWithBound
        /// using the current enemy's bound distance as the scope.
        /// </summary>
        bool _FindCloserTargetWhoAttackMe()
        {
            if (!_CheckAndInit())
            {
                return false;
            }

            if (m_actor.CurrentEnemy == null)
            {
                return false;
            }

            GetEnemyListInSightRange();
            if (targeList == null)
            {
                return false;
            }
            float fDistCur = xGameObjectUtility.DistanceWithBound(m_actor.transform.position, m_actor.colliderRaidus,
                                                       m_actor.CurrentEnemy.transform.position, m_actor.CurrentEnemy.colliderRaidus);
            
            for (int iIndex = 0; iIndex < targeList.Count; iIndex++)
            {

                if (targeList[iIndex].InstanceID == m_actor.CurrentEnemy.InstanceID)
                {
                    continue;
                }

                if ( targeList[iIndex].CurrentEnemy == null || targeList[iIndex].CurrentEnemy.InstanceID != m_actor.InstanceID)
                {
                    continue;
                }

                LevelEventFSMController targetFSM = targeList[iIndex].GetController<LevelEventFSMController>();
                if (targetFSM == null)
                {
                    continue;
                }

                if (targetFSM.CurrentState != ELEFSMSTATE.ATTACKING)
                    continue;

                if ( xGameObjectUtility.DistanceInScopeWithBound(m_actor.transform.position, m_actor.colliderRaidus, 
                                                        targeList[iIndex].transform.position, targeList[iIndex].colliderRaidus, fDistCur))
                {
                    return this._SetTargetTo(targeList[iIndex]);
                }
            }

            return false;
        }

        /// <summary>
        /// Returns ChangeCurrentEnemy's result. Only on success does the actor turn toward the new
        /// enemy and, when NearFieldManager is connected, send eRectifyDir with its instance id,
        /// the target's x and z, its team id and its AI type.
        /// </summary>
        bool _SetTargetTo(DynamicCharactor actor )
        {
            if (m_actor == null || actor == null)
            {
                return false;
            }

            if (m_actor.ChangeCurrentEnemy(actor, false))
            {
                _RoateToPosition(actor.transform.position);


                if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
                {
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((int)CombatProtocol.eRectifyDir,
                                        new object[] { m_actor.InstanceID, actor.transform.position.x, actor.transform.position.z }
                                                        , m_actor.TeamID, (int)m_actor.AIType);

                }
                

                return true;
            }

            return false;
        }
    }
}
