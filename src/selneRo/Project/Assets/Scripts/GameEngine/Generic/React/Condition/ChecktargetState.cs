/*
 * A condition on whether the actor currently has an enemy; it resolves the actor on first use like
 * the other condition nodes.
 */
using UnityEngine;
using System.Collections.Generic;
using React;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    [ReactNode()]
    [xReactNode("目标是否存在")]
    internal class ChecktargetState : BaseActorNode
    {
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
            // Success is yielded when CurrentEnemy is null, so the node reports success exactly
            // when no enemy is set.
            yield return (null == m_actor.CurrentEnemy) ? NodeResult.Success : NodeResult.Failure;
            yield return NodeResult.Failure;
        }

        override public string ToString()
        {
            return string.Format("[Condition] 目标是否存在");
        }
    }
}
