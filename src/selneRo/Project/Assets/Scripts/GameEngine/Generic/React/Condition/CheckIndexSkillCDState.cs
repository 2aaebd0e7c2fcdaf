/*
 * Behaviour-tree condition that inspects the cooldown fields of the skill at SkillIndex in the
 * character's skill list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
	[xReactNode("技能CD条件")]
	[ReactNode]
	public class CheckIndexSkillCDState:BaseActorNode
	{
		
		[ReactVar("技能索引")]
		public int SkillIndex;
		public CheckIndexSkillCDState()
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

			IList<HeroSkillModel> skill;
			
			skill=m_actor.GetSkillModelList();
			
			// An index past the end of the list yields Failure.
			if(SkillIndex>=skill.Count)
			{
				yield return NodeResult.Failure;
			}
			// Success needs a positive cdTime and a CurReleaseTime value of 0 or less. For
			// example, cdTime 5 with CurReleaseTime 0 succeeds, and any skill with cdTime 0 fails.
			bool result=skill[SkillIndex].cdTime >0 && skill[SkillIndex].CurReleaseTime.Value<=0;

			yield return result?NodeResult.Success:NodeResult.Failure;
			
			
			
		}
		
		
		public override string ToString ()
		{
			return string.Format ("[Condition] 检查是技能索引为{0}的技能是否在cd内 ",SkillIndex);
		}
	}
}
