/*
 * A condition that reads a boolean state of either the actor or its current enemy, selected by
 * StateType, and succeeds when that state equals Value. A state type the chosen character cannot
 * report disables the node.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using EACTORDATA = xGameData.Charactor.CharactorDataDefine.EACTORDATA;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    [ReactNode()]
    [xReactNode("异常状态条件")]
    public class CheckState : BaseActorNode
    {
        [ReactVar]
        public bool Value;
        [ReactVar("Attribute Enum")]
        public int StateType;
        [ReactVar]
        public bool CheckEnmey;
        /// <summary>
        /// Holds the state written by GetState so it can be compared with Value.
        /// </summary>
        private bool bAttribute = false;

        public override IEnumerator<NodeResult> NodeTask()
        {
            if ((0 == m_actorID))
            {
                yield return NodeResult.Failure;
            }

            if (null == m_actor && !_InitParam())
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            // With CheckEnmey set, having no current enemy fails without disabling the node, so a
            // later evaluation can succeed once an enemy is assigned.
            if (CheckEnmey && m_actor.CurrentEnemy == null)
            {
                yield return NodeResult.Failure;
            }

            DynamicCharactor actor = CheckEnmey ? m_actor.CurrentEnemy : m_actor;

            // A false return means StateType could not be read; unlike a missing enemy, this
            // disables the node.
            if (!actor.GetState(StateType, out bAttribute))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
            yield return (bAttribute == Value) ? NodeResult.Success : NodeResult.Failure;
        }

        override public string ToString()
        {
            // StateType is cast to EACTORDATA only to show a readable name in the label.
            return string.Format("[Condition] 比较 {2} 属性 {0} 对应值 与值 {1} 是否相等",
                (EACTORDATA)StateType, Value, CheckEnmey ? "敌人" : "自己");
        }
    }
}
