/*
 * Snaps the actor to a fixed facing. After the shared actor checks, NodeTask sets the rotation to
 * Dir degrees of yaw and reports Success.
 */
using UnityEngine;
using React;
using System.Collections;
using System.Collections.Generic;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [ReactNode]
    [xReactNode("设置人物朝向")]
    public class SetActorRotation : BaseActorNode
    {
        /// <summary>
        /// Yaw in degrees about the vertical axis.
        /// </summary>
        [ReactVar]
        public float Dir = 1.0f;

        override public System.Collections.Generic.IEnumerator<NodeResult> NodeTask()
        {
            #region 通用部分
            if (m_actorID == 0)
            {
                yield return NodeResult.Failure;
            }

            // The actor reference is resolved lazily, through _InitParam, on the first run.
            if (null == m_actor)
            {
                if (false == _InitParam())
                {
                    this.enabled = false;
                    yield return NodeResult.Failure;
                }
            }

            #endregion

            // Replaces the whole rotation, so pitch and roll become zero.
            m_actor.transform.rotation = Quaternion.Euler(0, Dir, 0);
            // The rotation is applied at once rather than turned over time, so Success is reported
            // in the same step.
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action] 设置人物朝向 {0}", Dir);

        }
    }
}
