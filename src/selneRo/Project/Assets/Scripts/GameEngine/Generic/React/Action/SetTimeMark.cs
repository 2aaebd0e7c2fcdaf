/*
 * Sets a timed mark on the ReatSampleBehaviour attached to the node's GameObject. _InitParam runs
 * the base actor setup and then finds that component, and NodeTask calls it lazily. NodeTask then
 * forwards MarkID and MarkTime to SetTimeMark and reports Success.
 */
using UnityEngine;
using React;
using System.Collections;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;
using selneRo.Project.Assets.Scripts.GameLogic;


namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [ReactNode]
    [xReactNode("设置时间标记")]
    class SetTimeMark:BaseActorNode
    {
        /// <summary>
        /// Passed unchanged to SetTimeMark.
        /// </summary>
        [ReactVar("标记ID")]
        public int MarkID;
        /// <summary>
        /// Duration in seconds, per the node's label, passed unchanged.
        /// </summary>
        [ReactVar("标记持续时间")]
        public float MarkTime;
        /// <summary>
        /// Found in _InitParam; without it, init fails and the node is disabled.
        /// </summary>
        ReatSampleBehaviour m_actorBehaviour;
        protected override bool _InitParam()
        {
            // Base setup must pass first; the component lookup is skipped otherwise.
            if (false == base._InitParam())
            {
                return false;
            }
            // Looked up on this node's own GameObject, so the behaviour must sit on the same
            // object as the node.
            m_actorBehaviour = gameObject.GetComponent<ReatSampleBehaviour>();
            if (null == m_actorBehaviour)
            {
                return false;
            }
            return true;
        }
        public override IEnumerator<NodeResult> NodeTask()
        {
            if (m_actorID == 0)
            {
                yield return NodeResult.Failure;
            }
            // Init is keyed on the behaviour component, not on m_actor.
            if (null ==m_actorBehaviour)
            {
                if (false ==_InitParam())
                {
                    enabled = false;
                    yield return NodeResult.Failure;
                }
            }
            m_actorBehaviour.SetTimeMark(MarkID,MarkTime);
            yield return NodeResult.Success;
        }
        public override string ToString()
        {
            return string.Format("[Action] 设置ID为{0}的时间标记，持续时间为{1}秒", MarkID, MarkTime);
        }
    }
}
