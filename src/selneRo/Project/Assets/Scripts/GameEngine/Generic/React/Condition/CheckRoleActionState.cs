/*
 * Behaviour-tree condition that finds a character on the team relation targetteam, measured from
 * the node's own team. It succeeds when that character's LevelEventFSMController is in State. Only
 * the first non-null entry from getActorByFilter_TeamConcend is examined, and only HERO_CHARACTOR,
 * CALLSOLDIER_CHARACTOR and NPC_CHARACTOR role types are tested.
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
	[xReactNode("角色状态机状态")]
	[global::React.ReactNode]
	internal class CheckRoleActionState:BaseActorNode
	{
		[ReactVar]
		public TargetTeamType targetteam=TargetTeamType.Team_Enemy;
		public CharactorDataDefine.EACTORROLETYPE roletype;
		public ActorActionStatus State;

		List<DynamicCharactor> targeList=new List<DynamicCharactor>();
		public CheckRoleActionState()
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
			
			DynamicCharactor actor=null;
			
			DynamicCharactorMgr.GetInstance().getActorByFilter_TeamConcend(targeList,m_actor.TeamID,targetteam);
			
			// The loop stops at the first non-null entry. An empty list, or one holding only
			// nulls, leaves actor null and gives Failure.
			for(int iIndex=0;iIndex<targeList.Count;iIndex++)
			{
				DynamicCharactor role=targeList[iIndex];
				if(role==null)
				{
					continue;
				}
				actor=role;
				break;
			}
			if(actor!=null)
			{
				if(actor.staticData.RoleType==CharactorDataDefine.EACTORROLETYPE.HERO_CHARACTOR||actor.staticData.RoleType==CharactorDataDefine.EACTORROLETYPE.CALLSOLDIER_CHARACTOR
					||actor.staticData.RoleType==CharactorDataDefine.EACTORROLETYPE.NPC_CHARACTOR)
					
				{
					LevelEventFSMController controller=actor.GetController<LevelEventFSMController>();
					if(controller==null)
					{
						yield return NodeResult.Failure;
					}
					// Success requires CurrentState to equal the integer value of State exactly.
					yield return controller.CurrentState!=(int)State?NodeResult.Failure:NodeResult.Success;	
				}
				else
				{
					yield return NodeResult.Failure;
				}
				
			}

			yield return NodeResult.Failure;
		}
		
		
		public override string ToString ()
		{
			// Any team relation other than Team_Enemy gets the label for the node's own character.
			return string.Format ("[Condition] {0} 状态是否处于{1} ",targetteam !=TargetTeamType.Team_Enemy?"自己":"敌人",State);
		}
	}
}
