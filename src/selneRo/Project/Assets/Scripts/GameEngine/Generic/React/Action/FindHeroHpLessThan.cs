/*
 * Behaviour-tree action that makes the actor pick a nearby, low-health enemy hero as its current
 * enemy. NodeTask first checks that an actor is bound and allowed to change target.
 * GetEnemyListInSightRange then fills the shared m_targetList with living, attackable enemies
 * whose VisibleMask is zero and that are within sight range, sorted nearest first. The loop takes
 * the first hero that passes the absolute HP, HP-ratio and bound-adjusted Distance checks and
 * hands it to _SetTargetTo. That method changes the enemy and may turn the actor toward it through
 * _RoateToPosition. The list is cleared after each run so no character references remain between
 * ticks.
 */
using UnityEngine;
using React;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [xReactNode("寻找低血量敌方英雄")]
    [ReactNode]

    public class FindHeroHpLessThan : BaseActorNode
    {
     

        /// <summary>
        /// Maximum gap, measured between collider bounds rather than centres, at which a qualifying
        /// hero is accepted.
        /// </summary>
        [ReactVar]
        public float Distance = 1.0f;
        /// <summary>
        /// Absolute HP ceiling that is only applied when greater than zero, so the default 0
        /// disables this check.
        /// </summary>
        [ReactVar]
        public int CompareHp;
        /// <summary>
        /// Ceiling on current HP divided by max HP; the default 1.0 lets any hero pass, while 0.3
        /// keeps only heroes at or below 30% health.
        /// </summary>
        [ReactVar]
        public float CompareHpPercent = 1.0f;
        /// <summary>
        /// 目标列表
        /// </summary>
        List<DynamicCharactor> m_targetList = new List<DynamicCharactor>();

        /// <summary>
        /// Scratch values that are overwritten for each candidate, so they only describe the hero
        /// currently being checked.
        /// </summary>
        bool m_bCanChange;
        int m_iHp;
        int m_iLimHP;
        float m_fDist;

        /// <summary>
        /// 节点逻辑
        /// </summary>
        /// <returns></returns>
        override public System.Collections.Generic.IEnumerator<NodeResult> NodeTask()
        {
            DevDebug.LogError("FindHeroHpLessThan:NodeTask");
            #region 通用部分
            // An actor ID of 0 means no actor is bound to this node.
            if (m_actorID == 0)
            {
                yield return NodeResult.Failure;
            }

            // The actor is resolved lazily on the first run; if _InitParam fails, the node
            // disables itself instead of retrying every tick.
            if (null == m_actor)
            {
                if (false == _InitParam())
                {
                    this.enabled = false;
                    yield return NodeResult.Failure;
                }
            }
            m_bCanChange = false;
            // Only an actor whose state lets it change its current target on its own initiative
            // may continue; GetState writes the flag through out.
            m_actor.GetState((int)ActorStateDefine.ActorBaseState.ACTOR_STATE_CAN_CHANGE_CURRENT_TARGET_INITIATIVE, out m_bCanChange);
            if (false == m_bCanChange)
            {
                yield return NodeResult.Failure;
            }
            #endregion

            #region 节点逻辑
            // The list comes back sorted nearest first, so the loop below picks the closest
            // qualifying hero.
            GetEnemyListInSightRange();
            if (m_targetList == null)
            {
                yield return NodeResult.Failure;
            }
            bool findResult = false;
            for (int iIndex = 0; iIndex < m_targetList.Count; iIndex++)
            {
                // The sight filter already removes monsters and towers; this step keeps only
                // heroes.
                if (m_targetList[iIndex].staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EAT_Hero)
                {
                    continue;
                }
                m_iHp = 0;
                // A candidate whose HP or max HP cannot be read is skipped rather than treated as
                // zero.
                if (false == m_targetList[iIndex].DynamicData.GetValue((int)xGameData.Charactor.CharactorDataDefine.EACTORDYNAMIC_DATA_ID.EACTORDYNAMIC_DATA_HP, out m_iHp))
                {
                    continue;
                }
                m_iLimHP = 0;
                if (false == m_targetList[iIndex].DynamicData.GetValue((int)xGameData.Charactor.CharactorDataDefine.EACTORDYNAMIC_DATA_ID.EACTORDYNAMIC_DATA_HPMAX, out m_iLimHP))
                {
                    continue;
                }
                // Example: with CompareHp 500, a hero at 600 HP is rejected and one at 450 HP
                // passes; with CompareHp 0 any HP passes.
                if (CompareHp > 0 && m_iHp > CompareHp)
                {
                    continue;
                }
                // Both values are cast to float so the ratio is not truncated by integer division:
                // 300 / 1000 gives 0.3, which passes when CompareHpPercent is 0.3 or higher.
                if (((float)m_iHp) / ((float)m_iLimHP) > CompareHpPercent)
                {
                    continue;
                }

                // Distance between the two collider bounds, using each side's colliderRaidus, so
                // large characters count as closer than their centres suggest.
                m_fDist = xGameUtility.Helper.xGameObjectUtility.DistanceWithBound(m_actor.transform.position, m_actor.colliderRaidus, m_targetList[iIndex].transform.position, m_targetList[iIndex].colliderRaidus);

                // Because the list is sorted by centre distance, the first hero within Distance
                // wins and the loop stops there.
                if (m_fDist <= Distance)
                {
                    findResult = _SetTargetTo(m_targetList[iIndex]);
                    break;
                }
            }

            // Clearing here drops references to characters until the next run refills the list.
            m_targetList.Clear();

            // Success only when a hero was found and handed to _SetTargetTo.
            yield return findResult ? NodeResult.Success : NodeResult.Failure;
            #endregion
        }

        /// <summary>
        /// The label shows Distance and CompareHp but not CompareHpPercent.
        /// </summary>
        public override string ToString()
        {
            return string.Format( "[Action]寻找周围{0}米，Hp低于{1}的敌方英雄",Distance, CompareHp);
        }




        /// <summary>
        /// 获取视野内的敌人
        /// </summary>
        /// <returns></returns>
        void GetEnemyListInSightRange()
        {
            // Starts from an empty list so candidates from an earlier run never remain.
            m_targetList.Clear();
            bool bCanChange = false;
            DevDebug.Log("GetEnemyListInSightRange");
            // The predicate below decides which characters end up in m_targetList.
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun
                (
                (actor) =>
                {
                    // Rejects dead characters, members of the actor's own team, and characters
                    // whose VisibleMask is non-zero.
                    if (actor.Alive.Value == false || actor.TeamID == m_actor.TeamID || actor.VisibleMask != 0)
                    {
                        return false;
                    }

                    // Monsters and towers are never candidates, so only other role types reach the
                    // hero check in NodeTask.
                    if (actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EAT_Monster || actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EAT_TOWER)
                    {
                        return false;
                    }

                    // The captured flag is reset for each character so the previous character's
                    // result cannot carry over.
                    bCanChange = false;
                    actor.GetState((int)ActorStateDefine.ActorBaseState.ACTOR_STATE_CAN_BE_ATTACKED, out bCanChange);

                    if (bCanChange == false)
                    {
                        return false;
                    }

                    // Centre-to-centre distance is compared against the actor's own sight range
                    // from its static data.
                    float distance = Vector3.Distance(m_actor.transform.position, actor.transform.position);
                    if (distance > m_actor.staticData.SightRange)
                    {
                        return false;
                    }
                    return true;
                }
                , m_targetList
                );


            // Sorts nearest first by centre distance; each comparison recomputes both distances.
            m_targetList.Sort((actor1, actor2) =>
                {
                    float distance1 = Vector3.Distance(actor1.transform.position, m_actor.transform.position);
                    float distance2 = Vector3.Distance(actor2.transform.position, m_actor.transform.position);
                    return distance1.CompareTo(distance2);
                });
        }



        //设置改变目标并执行新的决策
        bool _SetTargetTo(DynamicCharactor actor)
        {
            if (m_actor == null || actor == null)
            {
                return false;
            }

            m_actor.ChangeCurrentEnemy(actor);
            // ChangeCurrentEnemy may not take effect, so the actor only turns when CurrentEnemy
            // really became the given character. True is returned in either case once both
            // references are non-null.
            if (m_actor.CurrentEnemy == actor)
            {
                _RoateToPosition(actor.transform.position);
            }
            return true;
        }

        //选中目标后的转身 X轴不变
        void _RoateToPosition(Vector3 loc)
        {

            if (m_actor == null)
            {
                return;
            }

            {
                bool bCantAttackForbid = false;

                // If the attack-forbid state can be read and is set, the actor keeps its current
                // facing.
                if (m_actor.GetState((int)ActorStateDefine.ActorBaseState.ACTOR_STATE_CAN_ATTACK_FORBID, out bCantAttackForbid))
                {
                    if (bCantAttackForbid)
                    {
                        return;
                    }
                }
            }
            // No turning while any of the dizzy, sprint, hit-down or hit-back abnormal effects is
            // active on this actor.
            if (xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction.AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_actor.InstanceID, selneRo.Project.Assets.Scripts.DataManager.AbnormalAction.AbnormalActionDefine.AbnormalType.ABL_DIZZY)
                || xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction.AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_actor.InstanceID, selneRo.Project.Assets.Scripts.DataManager.AbnormalAction.AbnormalActionDefine.AbnormalType.ABL_SPRINT)
                || xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction.AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_actor.InstanceID, selneRo.Project.Assets.Scripts.DataManager.AbnormalAction.AbnormalActionDefine.AbnormalType.ABL_HITDOWN)
                || xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction.AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_actor.InstanceID, selneRo.Project.Assets.Scripts.DataManager.AbnormalAction.AbnormalActionDefine.AbnormalType.ABL_HITBACK))
            {
                return;
            }

            // The vertical part is removed so the actor rotates only around the vertical axis.
            // Example: actor at (0,0,0) and target at (0,2,2) normalize to (0,0.707,0.707), which
            // becomes (0,0,0.707), so the actor faces +z.
            Vector3 dir = (loc - m_actor.transform.position).normalized;
            dir.y = 0;
            bool bCanTurn = false;

            // The actor turns only when the can-turn state is both readable and true.
            if (m_actor.GetState((int)ActorStateDefine.ActorBaseState.ACTOR_STATE_CAN_TURN, out bCanTurn))
            {
                if (bCanTurn)
                {
                    m_actor.transform.rotation = Quaternion.LookRotation(dir);
                }
            }


        }
    }
}
