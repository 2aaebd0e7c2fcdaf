/*
 * Behaviour-tree condition that succeeds when the GuideStep held in UserData equals the node's
 * GuideStep.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
	[global::React.ReactNode]
	[xReactNode("检查新手引导进度")]
	internal class CheckGuideStep : BaseActorNode
	{
		public GuidePlayerStep GuideStep;
		
		public CheckGuideStep()
		{
			
		}
		
		public override IEnumerator<NodeResult> NodeTask()
		{
			if(m_actorID==0)
			{
				yield return NodeResult.Failure;
			}
			if(m_actor==null)
			{
				if(!_InitParam() )
				{
					
					this.enabled=false;
					yield return NodeResult.Failure;
				}
			}
			// The character plays no part in this comparison. It is resolved first only so that a
			// node without a live character fails and disables itself.
			if(GuideStep==TSingleton<UserData>.GetInstance().GuideStep)
			{
				yield return NodeResult.Success;
			}
			yield return NodeResult.Failure;
		}
		
		
		public override string ToString ()
		{
			return string.Format ("[Condition]是否处于{0}检查角用户新手引导进度 ",GuideStep);
		}
	}
}
