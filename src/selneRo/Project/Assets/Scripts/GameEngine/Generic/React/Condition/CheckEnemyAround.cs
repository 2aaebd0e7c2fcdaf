/*
 * Behaviour-tree condition that counts characters of a given role type and team relation standing
 * within SearchRad of a centre character. It compares that count with TargetNum using Method.
 * ActorType picks the centre. Candidates come from
 * DynamicCharactorMgr.getActorByFilter_EnemyAround, filtered relative to the node's own character,
 * and each is then tested by straight-line distance from the centre.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using xGameUtility;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
	[global::React.ReactNode]
	[xReactNode("角色目标周围单位数量")]
	internal class CheckEnemyAround:BaseActorNode
	{
		public  TargetType ActorType;
		public  CharactorDataDefine.EACTORROLETYPE AroundRoleType;
		public  TargetTeamType AroundRoleTeam=TargetTeamType.Team_Enemy;
		public  float SearchRad; 
		public CompareMethod Method;
		public  int TargetNum;
		
		
		int icount;
		
		/// <summary>
		/// Reused candidate buffer, cleared after each count.
		/// </summary>
		List<DynamicCharactor> targeList=new List<DynamicCharactor>();
		
		public CheckEnemyAround()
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
			DynamicCharactor CenterActor;
			// ActorType Enemy centers the search on the actor's current enemy. Any other value centers it
			// on the actor itself.
			if(ActorType==TargetType.Enemy)
			{
				CenterActor=	m_actor.CurrentEnemy;
			}
			else
			{
				CenterActor	=m_actor;
			}
			
			
			if(CenterActor==null)
			{
				yield return NodeResult.Failure;
			}
			
			
			icount=0;
		
			// The candidate filter takes m_actor even when distances are measured from the enemy.
			DynamicCharactorMgr.GetInstance().getActorByFilter_EnemyAround(targeList,m_actor,AroundRoleType,AroundRoleTeam);
			
			for(int iIndex=0;iIndex<targeList.Count;iIndex++)
			{
				DynamicCharactor role=targeList[iIndex];
				
				
				float Distance=	Vector3.Distance(CenterActor.transform.position, role.transform.position);
				
				// A unit exactly at SearchRad still counts: with a radius of 5, a unit at distance
				// 5 is counted and one at 5.01 is skipped.
				if(Distance>SearchRad)
				{
					continue;
				}
			
				icount++;
			}
	
			
			targeList.Clear();
			
			// Each branch gives Failure on the opposite test. For example, 3 units in range with
			// TargetNum 2 succeed for Greater and GreaterEqual and fail for Equal, Less and
			// LessEqual.
			if(Method==CompareMethod.Equal)
			{
				yield return icount!=TargetNum?NodeResult.Failure:NodeResult.Success;	
			}
			else if(Method ==CompareMethod.Greater)
			{
				yield return icount<=TargetNum?NodeResult.Failure:NodeResult.Success;	
			}
			else if(Method==CompareMethod.GreaterEqual)
			{
				yield return icount<TargetNum?NodeResult.Failure:NodeResult.Success;	
				
			}
			else if(Method==CompareMethod.Less)
			{
				yield return icount>=TargetNum?NodeResult.Failure:NodeResult.Success;	
			}
			else if(Method==CompareMethod.LessEqual)
			{
				yield return icount >TargetNum?NodeResult.Failure:NodeResult.Success;	
			}
		}

		
		public override string ToString ()
		{
			return string.Format ("[Condition] 检查中心角色{0}周围{1}米内队伍为{2}、类型为{3}的单位数量是否{4}{5}",ActorType,SearchRad,AroundRoleTeam,AroundRoleType,Method,TargetNum);
		}
	}
}
