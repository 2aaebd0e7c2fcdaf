/*
 * Action node that runs the usual SkillIndex, actor ID and actor checks. It then asks the
 * components on its GameObject, through SendMessage, to invoke the skill effect for SkillIndex.
 */
using React;
using System.Collections.Generic;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    [xReactNode("调用技能效果行为")]
    [ReactNode]
    public class InvokeSkillEffectAction : BaseActorNode
    {
        [ReactVar]
        public int SkillIndex = -1;
        [ReactVar]
        public int Reserve = 0;
        public override IEnumerator<NodeResult> NodeTask()
        {
            if (SkillIndex == -1)
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            if (0 == m_actorID)
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            if (null == m_actor &&
                (!_InitParam()))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            // RequireReceiver makes Unity log an error when no component on this GameObject has a
            // method with that name.
            gameObject.SendMessage(
                SkillBehaivourDefines.SKILL_BEHAVIOUR_INVOKE_SKILL_EFFECT,
                SkillIndex,
                UnityEngine.SendMessageOptions.RequireReceiver
                );
        }

        public override string ToString()
        {
            return string.Format("[行为] 调用技能 {0} 效果行为 ", SkillIndex);
        }
    }
}
