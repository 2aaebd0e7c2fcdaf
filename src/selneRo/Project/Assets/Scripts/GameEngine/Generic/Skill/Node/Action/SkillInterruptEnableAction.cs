/*
 * Action node that sets whether a skill may be interrupted. With Enable set it sends the
 * interrupt-enable message for SkillIndex to the components on its GameObject, otherwise the
 * interrupt-disable message, then reports success.
 */
using System.Collections.Generic;
using React;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    [ReactNode]
    [xReactNode("技能是否可打断控制")]
    public class SkillInterruptEnableAction : BaseActorNode
    {
        [ReactVar]
        public int SkillIndex = -1;
        /// <summary>
        /// Only picks which of the two messages is sent; the message itself carries only
        /// SkillIndex.
        /// </summary>
        [ReactVar]
        public bool Enable;

        public override IEnumerator<NodeResult> NodeTask()
        {
            if (0 == m_actorID)
            {
                yield return NodeResult.Failure;
            }

            if (null == m_actor &&
              (!_InitParam()))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            // Any negative index fails and disables the node.
            if (SkillIndex < 0)
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            if (Enable)
            {
                gameObject.SendMessage(SkillBehaivourDefines.SKILL_BEHAVIOUR_INTERRUPT_ENABLE,
                                       SkillIndex,
                                       UnityEngine.SendMessageOptions.RequireReceiver
                        );
            }
            else
            {
                gameObject.SendMessage(SkillBehaivourDefines.SKILL_BEHAVIOUR_INTERRUPT_DISABLE,
                                       SkillIndex,
                                       UnityEngine.SendMessageOptions.RequireReceiver
                         );
            }

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[行为] 发送技能 {0} {1} ", SkillIndex,(Enable?"允许打断":"不允许打断"));
        }
    }
}
