/*
 * Behaviour-tree decorator that runs its single child once for every character inside a level
 * trigger's range and combines the results according to policy. Each run resolves the trigger and
 * collects the characters in range into m_ListEnter. For each character it sets the trigger's
 * CurrentTarget before stepping the child, so conditions that read that target see each character
 * in turn. Once characters are collected, every exit resets CurrentTarget to null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Mono.ConcreteHeroController;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.LevelTrigger;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Decorator
{
    /// <summary>
    /// 对触发器范围内的每个角色执行子节点
    /// </summary>
    [global::React.ReactNode, xReactNode("遍历范围角色装饰器")]
    public class LevelForEachCharactorConditionDecorator : DecoratorNode
    {
        /// <summary>
        /// Only FailIfOneFails and SucceedIfOneSucceeds are tested; any other value lets every
        /// character run and ends with Failure.
        /// </summary>
        public ParallelPolicy policy;

        protected LevelTriggerData m_Trigger = null;

        /// <summary>
        /// 目标集合
        /// </summary>
        protected List<DynamicCharactor> m_ListEnter = new List<DynamicCharactor>();

        public override IEnumerator<NodeResult> NodeTask()
        {
            //初始化参数
            if (!_InitParam())
            {
                yield return NodeResult.Failure;
                yield break;
            }

            DevDebug.Log("LevelForEachCharactorConditionDecorator ");

            // The list is reused across runs and cleared first, so characters from an earlier run
            // are not visited again.
            m_ListEnter.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor charactor) =>
            {
                // Range is judged by DistanceInScopeWithBound, using the character's position and
                // collider radius against the trigger's position with a fixed bound of 1.0 and the
                // trigger's TriggerRange.
                return xGameObjectUtility.DistanceInScopeWithBound(charactor.transform.position, charactor.colliderRaidus, 
                                                                    m_Trigger.transform.position, 1.0f, m_Trigger.TriggerRange);
            }, m_ListEnter);

            //遍历每一个角色
            for (int iIndex = 0; iIndex < m_ListEnter.Count; ++iIndex)
            {
                //设置当前目标角色
                m_Trigger.CurrentTarget = m_ListEnter[iIndex];

                // A fresh child task is started for each character, and Continue results are
                // passed up so a child that spans several ticks keeps running.
                var task = Child.GetNodeTask();
                while (task.MoveNext())
                {
                    NodeResult eResult = task.Current;
                    if (eResult == NodeResult.Continue)
                    {
                        yield return NodeResult.Continue;
                        continue;
                    }
                    //判断策略
                    if (eResult == NodeResult.Failure)
                    {
                        // Under FailIfOneFails a single failure ends the whole decorator;
                        // otherwise the failure is reported as Continue and the loop moves on to
                        // the next character.
                        if (policy == ParallelPolicy.FailIfOneFails)
                        {
                            m_Trigger.CurrentTarget = null;
                            yield return NodeResult.Failure;
                            yield break;
                        }
                        yield return NodeResult.Continue;
                        break;
                    }
                    else if (eResult == NodeResult.Success)
                    {
                        // Mirror rule: with SucceedIfOneSucceeds the first success ends
                        // everything. Example: child results Failure, Success, Failure give
                        // Success at the second character here, but Failure at the first under
                        // FailIfOneFails.
                        if (policy == ParallelPolicy.SucceedIfOneSucceeds)
                        {
                            m_Trigger.CurrentTarget = null;
                            yield return NodeResult.Success;
                            yield break;
                        }
                        yield return NodeResult.Continue;
                        break;
                    }
                }
            }

            //设置为空的角色
            m_Trigger.CurrentTarget = null;
            // Finishing every character without an early exit returns Success under FailIfOneFails
            // and Failure under SucceedIfOneSucceeds. An empty range returns Failure.
            if (policy == ParallelPolicy.FailIfOneFails && m_ListEnter.Count > 0)
            {
                yield return NodeResult.Success;
                yield break;
            }
            yield return NodeResult.Failure;
            yield break;
        }

        public override string ToString()
        {
            return "遍历所有在gameObject包围盒内的角色";
        }

        //初始化数据
        protected virtual bool _InitParam()
        {
            // Same lazy lookup as in LevelNode: the trigger is found by this GameObject's instance
            // ID and cached, and if none is found the component is disabled.
            if (null == m_Trigger)
            {
                m_Trigger = LevelTriggerDataManager.GetInstance().FindTrigger(gameObject.GetInstanceID());
                if (null == m_Trigger)
                {
                    enabled = false;
                    return false;
                }
            }
            return true;
        }
    }
}
