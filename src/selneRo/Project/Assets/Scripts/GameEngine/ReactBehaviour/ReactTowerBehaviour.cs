/*
 * Runs a tower actor's behaviour-tree actions: it checks for enemies in sight range, picks a
 * target by role priority and distance, and reacts when an allied hero is attacked. The tower
 * actor comes from Context or is found lazily by an ID taken from the GameObject name. From Start
 * until OnDestroy it listens for hit events. A hero hitting an allied hero records the attacker
 * and raises a help flag, which a coroutine clears one second after the latest such hit. The
 * NodeResult enumerators yield one SUCCEED or FAILED each.
 */
using UnityEngine;
using System.Collections;
using React;
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using xGameUtility.Helper;
using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    public class ReactTowerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Parsed from the GameObject name in Awake; _CheckAndInit uses it to look up the actor
        /// when none has been set.
        /// </summary>
        int m_iActorID;

        DynamicCharactor m_actor;

        /// <summary>
        /// 英雄是否正在战斗状态呈呼救
        /// </summary>
        bool heroCallForHelp = false;

        /// <summary>
        /// 当前仇恨的目标
        /// </summary>
        DynamicCharactor hatredTarget = null;

        /// <summary>
        /// Reused list that the manager fills; it is emptied after each query so old results never
        /// leak into the next one.
        /// </summary>
        List<DynamicCharactor> targeList = new List<DynamicCharactor>();

        /// <summary>
        /// Setting the actor here lets _CheckAndInit skip the ID lookup.
        /// </summary>
        public DynamicCharactor Context
        {
            set
            {
                this.m_actor = value;
            }
        }

        void Awake()
        {
            m_iActorID = CharactorHelper.GetInstatnceIDFromActorName(gameObject.name);
        }

        void Start()
        {
            // Paired with the removal in OnDestroy so the handler is not called after this
            // component is destroyed.
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_HIT_TARGET, this._OnAttemptAttackOther);
        }

        void OnDestroy()
        {
            m_actor = null;
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_HIT_TARGET, this._OnAttemptAttackOther);
        }

        /// <summary>
        /// 检测英雄是否呼救
        /// </summary>
        /// <returns></returns>
        public bool HeroCallForHelp()
        {
            return this.heroCallForHelp;
        }

        /// <summary>
        /// 当前塔范围内是否存在敌人
        /// </summary>
        /// <returns></returns>
        public bool IsEnemyInAttackRange()
        {
            if (!_CheckAndInit())
            {
                return false;
            }

            // Only the count matters here; a non-empty result is cleared before returning true.
            DynamicCharactorMgr.GetInstance().getActorByFilter_EnemyInTowerSightRange(targeList, this.m_actor);

            if (this.targeList.Count > 0)
            {
                this.targeList.Clear();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Orders by distance to the tower, nearest first: targets 3 and 5 units away compare as
        /// -1. Needs m_actor to be set.
        /// </summary>
        int _CompareFn(DynamicCharactor actor1, DynamicCharactor actor2)
        {
            float v1 = Vector3.Distance(actor1.transform.position, m_actor.transform.position);
            float v2 = Vector3.Distance(actor2.transform.position, m_actor.transform.position);

            return v1.CompareTo(v2);
        }

        /// <summary>
        /// Walks the list in order and stops at the first actor of the given role that
        /// ChangeCurrentEnemy accepts. It returns false when no actor has that role or every such
        /// actor is refused.
        /// </summary>
        bool _AutoChangeCurrentEnemy(List<DynamicCharactor> targeList, CharactorDataDefine.EACTORROLETYPE RoleType)
        {
            for (int index = 0; index < targeList.Count; ++index)
            {
                if (targeList[index].staticData.RoleType == RoleType)
                {
                    if (m_actor.ChangeCurrentEnemy(targeList[index], false, false))
                    {
                        //重写currentEnemy之后跳出
                        return true;
                    }
                }
            }

            return false;
        }

        public IEnumerator<NodeResult> FindTargetInAttackRange()
        {
            // Does not call _CheckAndInit, so m_actor must already be resolved before this runs.
            DynamicCharactorMgr.GetInstance().getActorByFilter_EnemyInTowerSightRange(this.targeList, this.m_actor);

            this.targeList.Sort(delegate(DynamicCharactor actor1, DynamicCharactor actor2)
            {
                float v1 = Vector3.Distance(actor1.transform.position, m_actor.transform.position);
                float v2 = Vector3.Distance(actor2.transform.position, m_actor.transform.position);

                return v1.CompareTo(v2);
            });

            this.targeList.Sort(_CompareFn);

            // Role priority is mirage hero, soldier, slave soldier, then hero. With a hero 2 units
            // away and a soldier 6 away, the soldier is chosen; the hero is tried only if no
            // earlier role succeeds.
            bool findResult = _AutoChangeCurrentEnemy(this.targeList, CharactorDataDefine.EACTORROLETYPE.eMirageHero);

            if (false == findResult)
            {
                findResult = _AutoChangeCurrentEnemy(this.targeList, CharactorDataDefine.EACTORROLETYPE.eSoldier);

                if (false == findResult)
                {
                    findResult = _AutoChangeCurrentEnemy(this.targeList, CharactorDataDefine.EACTORROLETYPE.eSlaveSoldier);

                    if (false == findResult)
                    {
                        findResult = _AutoChangeCurrentEnemy(this.targeList, CharactorDataDefine.EACTORROLETYPE.eHero);
                    }
                }
            }

            // Empty the shared list whether or not a target was found.
            targeList.Clear();

            // Yields once, so the behaviour node finishes in a single step.
            yield return findResult ? NodeResult.SUCCEED : NodeResult.FAILED;
        }

        public IEnumerator<NodeResult> TryToHelpHero()
        {
            bool result = _TryToHelpHero();

            yield return result ? NodeResult.SUCCEED : NodeResult.FAILED;
        }

        bool _CheckAndInit()
        {
            if (null != this.m_actor)
            {
                return true;
            }

            // The found actor is cached, so later calls return at once.
            this.m_actor = DynamicCharactorMgr.GetInstance().FindCharactor(this.m_iActorID);

            if (null == this.m_actor)
            {
                DevDebug.LogWarning(string.Format("{0} Behaviour error can not find actor {1}", this.GetType().Name, this.m_iActorID));
                return false;
            }

            return true;
        }

        void _OnAttemptAttackOther(object eventHolder, System.EventArgs e)
        {
            // Other event argument types on this channel are ignored.
            HitTargetArgs chagneActionArgs = e as HitTargetArgs;
            if (chagneActionArgs == null)
            {
                return;
            }

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(chagneActionArgs.AttackerID);
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(chagneActionArgs.DefencerID);

            if (null == attacker || null == defencer)
            {
                return;
            }

            // Resolve the tower before comparing teams with it.
            if (!_CheckAndInit())
            {
                return;
            }

            //己方英雄被攻击 只关心英雄
            if (defencer.TeamID == this.m_actor.TeamID && defencer.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.eHero)
            {
                //攻击者为英雄
                if (attacker.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.eHero)
                {
                    // Only a hero attacker becomes the target to retaliate against; it stays set
                    // until the coroutine clears it.
                    hatredTarget = attacker;

                    this._HeroCallForHelp();
                }
                //攻击者为镜像英雄 不处理
                else if (attacker.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.eMirageHero)
                {
                }
            }
        }

        void _HeroCallForHelp()
        {
            // Restarting the timer extends the window. Hits at 0s and 0.8s keep the flag up until
            // 1.8s. The string form of StopCoroutine matches the string form used to start it.
            if (this.heroCallForHelp)
            {
                StopCoroutine("_WaitForClear");
            }

            StartCoroutine("_WaitForClear");
        }

        IEnumerator _WaitForClear()
        {
            // Raised at once, before the wait, so HeroCallForHelp reports true in the same frame
            // as the hit.
            heroCallForHelp = true;

            yield return new WaitForSeconds(1);

            this.heroCallForHelp = false;
            // The target is dropped together with the flag, so _TryToHelpHero fails once the
            // window ends.
            this.hatredTarget = null;
        }

        public bool _TryToHelpHero()
        {
            if (!_CheckAndInit() || null == hatredTarget)
            {
                return false;
            }

            // The range check includes both collider radii as well as the tower's attack range.
            if (xGameObjectUtility.DistanceInScopeWithBound(hatredTarget.transform.position, hatredTarget.colliderRaidus, this.m_actor.transform.position, this.m_actor.colliderRaidus, this.m_actor.GetCharactorAttackRange()))
            {
                if (this.m_actor.ChangeCurrentEnemy(hatredTarget, false, false))
                {
                    // Lift the attack-forbid state before requesting the action so the tower is
                    // allowed to attack.
                    m_actor.SetState((int)ActorStateDefine.ActorBaseState.ACTOR_STATE_CAN_ATTACK_FORBID, false);

                    ChangeActionArgs args = ChangeActionArgs.AutoCreate();
                    args.actionStatus = 5;

                    // The request's own result becomes the node result.
                    return DynamicCharactorDataHelper.RequesActorAction(m_actor, args);
                }
            }

            return false;
        }
    }
}
