/*
 * Writes one boolean state on the node's own actor. Once the actor is resolved, NodeTask passes
 * State and StateValue to SetState and reports Success without checking any result from that call.
 */
using UnityEngine;
using React;
using System.Collections;
using System.Collections.Generic;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [ReactNode]
    [xReactNode("设置英雄属性行为")]
    public class SetStateAttribute : BaseActorNode
    {
        /// <summary>
        /// A state id passed to SetState as a plain integer.
        /// </summary>
        [ReactVar]
        public int State;
        /// <summary>
        /// Defaults to false, so a node left unconfigured clears the state rather than setting it.
        /// </summary>
        [ReactVar]
        public bool StateValue = false;

      override public System.Collections.Generic.IEnumerator<NodeResult> NodeTask()
        {
            #region 通用部分
            if (m_actorID == 0)
            {
                yield return NodeResult.Failure;
            }

            if (null == m_actor)
            {
                if (false == _InitParam())
                {
                    this.enabled = false;
                    yield return NodeResult.Failure;
                }
            }

            #endregion

            // The integer is handed over unchecked; what an unknown id does is left to SetState.
            m_actor.SetState(State, StateValue);

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action] 将当前状态{0}设置为 {1} ", State, StateValue);

        }
    }
}
