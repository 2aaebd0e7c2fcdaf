/*
 * A condition that succeeds when the skill at CheckSkillIndex, in the skill model list of the
 * actor or of its current enemy when CheckEnmey is set, has a level above zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    [ReactNode()]
    [xReactNode("检查是否已学习技能")]
    internal class HasLearntSkill : BaseActorNode
    {
        [ReactVar("目标类型")]
        public bool CheckEnmey;
        public int CheckSkillIndex;

		override public IEnumerator<NodeResult> NodeTask()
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

            // Choosing the enemy with none set fails without disabling the node.
            if (CheckEnmey && m_actor.CurrentEnemy == null)
            {
                yield return NodeResult.Failure;
            }

            var actor = CheckEnmey ? m_actor.CurrentEnemy : m_actor;
            var skill = actor.GetSkillModelList();
            // An index at or past the end of the list fails; e.g. with 3 skills, index 3 fails and
            // index 2 is checked.
            if (skill.Count <= CheckSkillIndex)
            {
                yield return NodeResult.Failure;
            }

            // A level of zero or below counts as not learned.
            if (0 < skill[CheckSkillIndex].level.Value)
            {
                yield return NodeResult.Success;
            }
            else
            {
                yield return NodeResult.Failure;
            }
        }

		override public string ToString()
		{
			return string.Format("[Condition] {0} 是否已学习技能索引为{1}的技能", 
				                 CheckEnmey ? "目标敌人" : "自己", CheckSkillIndex);
		}
	}
}
