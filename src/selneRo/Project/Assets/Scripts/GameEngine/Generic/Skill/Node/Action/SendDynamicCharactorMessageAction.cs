/*
 * Action node that calls the method named methodName on the components of its GameObject through
 * SendMessage. It passes the resolved actor as the argument, and messageOptions decides whether a
 * missing receiver is reported.
 */
using System.Collections.Generic;
using React;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.Skill.Node.Action
{
    [ReactNode]
    [xReactNode("抛送角色消息")]
    public class SendDynamicCharactorMessageAction : BaseActorNode
    {
        [ReactVar]
        public UnityEngine.SendMessageOptions messageOptions;
        public string methodName;
        public override IEnumerator<NodeResult> NodeTask()
        {
            if (null == m_actor &&
                (!_InitParam()))
            {
                enabled = false;
                yield return NodeResult.Failure;
            }

            if (null != gameObject)
            {
                gameObject.SendMessage(methodName, m_actor, messageOptions);
            }
            else
            {
                yield return NodeResult.Failure;
            }
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("发送消息{0}",methodName);
        }
    }
}
