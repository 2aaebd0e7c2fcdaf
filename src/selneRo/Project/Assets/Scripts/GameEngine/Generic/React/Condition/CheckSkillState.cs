/*
 * Behaviour-tree condition that tests the character, or its current enemy when CheckEnmey is set.
 * It succeeds when that character's LevelEventFSMController is in the state number tied to skill
 * CheckSkillIndex. Only HERO_CHARACTOR, PET_CHARACTOR and CALLSOLDIER_CHARACTOR role types are
 * tested; others yield Failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
	[xReactNode("检查技能状态")]
	[global::React.ReactNode]
	internal class CheckSkillState:BaseActorNode
	{
		[ReactVar("目标类型")]
		public bool CheckEnmey;
		public int CheckSkillIndex ;
		public CheckSkillState()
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
			
			if(CheckEnmey)
			{
				if(m_actor.CurrentEnemy==null)
				{
					yield return NodeResult.Failure;
				}
			}
			
			// CheckEnmey true tests the current enemy, false the node's own character.
			DynamicCharactor actor= CheckEnmey==true? m_actor.CurrentEnemy:m_actor;
			if(actor.staticData.RoleType==CharactorDataDefine.EACTORROLETYPE.HERO_CHARACTOR||actor.staticData.RoleType==CharactorDataDefine.EACTORROLETYPE.PET_CHARACTOR
				||actor.staticData.RoleType==CharactorDataDefine.EACTORROLETYPE.CALLSOLDIER_CHARACTOR)
			{
				LevelEventFSMController controller=actor.GetController<LevelEventFSMController>();
				if(controller==null)
				{
					yield return NodeResult.Failure;
				}
				// The expected state is 6 plus CheckSkillIndex, so index 0 needs state 6 and index
				// 2 needs state 8.
				yield return controller.CurrentState!=6 + CheckSkillIndex?NodeResult.Failure:NodeResult.Success;	
			}
			else
			{
				yield return NodeResult.Failure;
			}
			yield return NodeResult.Failure;
			
		}

		
		public override string ToString ()
		{
			return string.Format ("[Condition] {0} 是否处于{1}技能状态 ",CheckEnmey==false?"自己":"敌人",CheckSkillIndex);
		}
	}
}
