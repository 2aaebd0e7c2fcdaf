/*
 * Action node that sends the skill-end message with SkillIndex to the components on its
 * GameObject. It does so once the actor resolves and SkillIndex is not negative.
 */
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    [ReactNode]
    [xReactNode("技能结束行为")]
    public class SkillEndAction : BaseActorNode
    {
        [ReactVar]
        public int SkillIndex = -1;

        public override IEnumerator<NodeResult> NodeTask()
        {
            // Unlike the later checks, an actor ID of 0 fails without disabling the node.
            if(0 == m_actorID)
            {
                yield return NodeResult.Failure;
            }

            if (null == m_actor &&
               (!_InitParam()))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            if (SkillIndex < 0)
            {
                enabled = false;
                yield return NodeResult.Failure;
            }


            gameObject.SendMessage(SkillBehaivourDefines.SKILL_BEHAVIOUR_SKILL_END,
                                   SkillIndex, 
                                   UnityEngine.SendMessageOptions.RequireReceiver
                );
        }

        public override string ToString()
        {
            return string.Format("[行为] 发送技能 {0} 结束消息 ", SkillIndex);
        }
    }
}
