/*
 * Behaviour-tree condition that compares an attribute of the trigger's current target against a
 * fixed number. After _InitParam finds the level trigger, it reads the attribute keyed by
 * ValueType from the target's DynamicData. It yields Success or Failure from the comparison chosen
 * by method, and a missing trigger ends the task with Failure.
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
using xGameData.Charactor;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Conditio
{
    /// <summary>
    /// 判断角色属性
    /// </summary>
    [global::React.ReactNode, xReactNode("检查属性条件")]
    public class JudgeAttribute : LevelNode
    {
        [global::React.ReactVar]
        public int Value;
        /// <summary>
        /// Attribute key read through GetValue; ToString casts it to CharactorDataDefine.EACTORDATA
        /// for display.
        /// </summary>
        public int ValueType = 2101;

        /// <summary>
        /// Comparison applied as attribute versus Value, with the attribute as the left operand.
        /// </summary>
        public CompareMethod method = CompareMethod.Equal;

        public override IEnumerator<NodeResult> NodeTask()
        {
            //初始化参数
            if (!_InitParam())
            {
                yield return NodeResult.Failure;
                yield break;
            }

            //获取当前角色
            DynamicCharactor actor = m_Trigger.CurrentTarget;
            // The target comes from the trigger's CurrentTarget, which a decorator such as
            // LevelForEachCharactorConditionDecorator sets per character while it runs its child.
            if (null == actor)
            {
                yield return NodeResult.Failure;
            }
            //获取角色属性
            int iAttribute = 0;
            // GetValue reports through its return value whether the key was read; a failed read
            // disables this component.
            if (!actor.DynamicData.GetValue(ValueType, out iAttribute))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
            //与目标属性比较
            if (method == CompareMethod.Equal)
            {
                // Example with Value 100: an attribute of 100 passes Equal, GreaterEqual and
                // LessEqual, while 120 passes only Greater and GreaterEqual.
                yield return iAttribute == Value ? NodeResult.Success : NodeResult.Failure;
            }
            else if (method == CompareMethod.Greater)
            {
                yield return iAttribute > Value ? NodeResult.Success : NodeResult.Failure;
            }
            else if (method == CompareMethod.GreaterEqual)
            {
                yield return iAttribute >= Value ? NodeResult.Success : NodeResult.Failure;
            }
            else if (method == CompareMethod.Less)
            {
                yield return iAttribute < Value ? NodeResult.Success : NodeResult.Failure;
            }
            else if (method == CompareMethod.LessEqual)
            {
                yield return iAttribute <= Value ? NodeResult.Success : NodeResult.Failure;
            }
            yield return NodeResult.Failure;
        }

        public override string ToString()
        {
            // The text reads attribute, operator, value: {0} is the attribute name, {2} the method
            // and {1} Value.
            return string.Format("[Condition] 角色的属性 {0} {2} 于 {1} ", (CharactorDataDefine.EACTORDATA)ValueType, Value, method);
        }
    }
}
