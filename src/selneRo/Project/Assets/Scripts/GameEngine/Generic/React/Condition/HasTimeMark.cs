/*
 * A condition that asks the ReatSampleBehaviour on the same GameObject whether the time mark
 * MarkID is active. It overrides _InitParam to find that component as well, and treats the
 * component, not the actor, as the sign that setup has been done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
    [ReactNode()]
    [xReactNode("检查是否有时间标记")]
    internal class HasTimeMark : BaseActorNode
    {
        [ReactVar("标记ID")]
		public int MarkID;
		/// <summary>
		/// Found in _InitParam; NodeTask reads the time mark from it.
		/// </summary>
		private ReatSampleBehaviour m_actorBehaviour;
		
		/// <summary>
		/// Base setup must succeed first; then the component must be present, or the whole init
		/// fails.
		/// </summary>
		override protected bool _InitParam()
		{
			if(false == base._InitParam())
			{
				return false;
			}
			
			m_actorBehaviour = gameObject.GetComponent<ReatSampleBehaviour>();
			if(null == m_actorBehaviour)
			{
				return false;
			}
			
			return true;
		}

		override public IEnumerator<NodeResult> NodeTask()
		{
            if ((0 == m_actorID))
            {
                yield return NodeResult.Failure;
            }

			// Tests m_actorBehaviour rather than m_actor, since this node needs the component
			// found in _InitParam.
			if(null == m_actorBehaviour && !_InitParam())
			{
				enabled = false;
				yield return NodeResult.Failure;
			}
			yield return m_actorBehaviour.IsTimeMarkActive(MarkID) ? NodeResult.Success : NodeResult.Failure;
		}

		override public string ToString()
		{
			return string.Format("[Condition] 角色是否有ID为{0}的时间标记", MarkID);
		}
	}

}
