/*
 * Behaviour-tree condition that succeeds when the node's own character, or its current enemy, is
 * in a given ActorActionStatus of its LevelEventFSMController. CheckEnmey picks which character is
 * tested. Only HERO_CHARACTOR, PET_CHARACTOR and CALLSOLDIER_CHARACTOR role types are examined;
 * any other role type yields Failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
	[global::React.xReactNode("状态机条件")]
	[global::React.ReactNode]
	internal class CheckActionState:BaseActorNode
	{
		[ReactVar("目标类型")]
		public bool CheckEnmey;
		public ActorActionStatus State;
		public CheckActionState()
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
			
			// CheckEnmey true tests the current enemy, false tests the node's own character.
			DynamicCharactor actor= CheckEnmey==true? m_actor.CurrentEnemy:m_actor;
			if(actor.staticData.RoleType==CharactorDataDefine.EACTORROLETYPE.HERO_CHARACTOR||actor.staticData.RoleType==CharactorDataDefine.EACTORROLETYPE.PET_CHARACTOR
				||actor.staticData.RoleType==CharactorDataDefine.EACTORROLETYPE.CALLSOLDIER_CHARACTOR)
			{
				LevelEventFSMController controller=actor.GetController<LevelEventFSMController>();
				if(controller==null)
				{
					yield return NodeResult.Failure;
				}
				// Compares the controller's integer CurrentState with the enum value of State;
				// only an exact match gives Success.
				yield return controller.CurrentState!=(int)State?NodeResult.Failure:NodeResult.Success;	
			}
			else
			{
				yield return NodeResult.Failure;
			}
			yield return NodeResult.Failure;

		}
			

		public override string ToString ()
		{
			// The label reads as the node's own character when CheckEnmey is false and as the
			// enemy otherwise.
			return string.Format ("[Condition] {0} 状态是否处于{1} ",CheckEnmey==false?"自己":"敌人",State);
		}
	}
}
