/*
 * Behaviour-tree condition that checks the stack count of buff BuffID on the character, or on its
 * current enemy when CheckEnmey is set. It asks CharactorBuffActionMgr whether the buff is present
 * and reads the Overlay value from the matching DynamicActorBuff entries. It compares that count
 * with BuffOverlayer using the chosen CompareMethod, which defaults to GreaterEqual. An absent
 * buff yields Failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using xGameData.Charactor;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
	[xReactNode("检查是否有buff条件")]
	[ReactNode]
	public class CheckBuff:BaseActorNode
	{
		[ReactVar("CompareMethod")]
		public CompareMethod method=CompareMethod.GreaterEqual;
		[ReactVar("buff ID")]
		public int BuffID;
		[ReactVar("BuffOverlayer")]
		public int BuffOverlayer;
		[ReactVar]
		public bool CheckEnmey;
		
		int Overlayer=0;
		int actorid=0;
		public CheckBuff()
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
			// The enemy is identified by its InstanceID, the node's own character by m_actorID.
			actorid=CheckEnmey==true?m_actor.CurrentEnemy.InstanceID:m_actorID;
			if(TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(actorid,BuffID) )
			{
				System.Collections.IEnumerator Bufflayer=TSingleton<CharactorBuffActionMgr>.GetInstance().GetCharactorEffectByID(actorid,BuffID);
				// Overlayer ends up holding the Overlay of the last DynamicActorBuff the
				// enumerator returns. As a field, it keeps the value from an earlier run when none
				// is returned.
				while(Bufflayer.MoveNext())
				{
					DynamicActorBuff buff=Bufflayer.Current as DynamicActorBuff;
					if(buff!=null)
					{
					Overlayer=buff.Overlay;
					}	
				}
			}
			else
			{
				yield return NodeResult.Failure;
			}
			// Each branch states the opposite test for Failure. With 3 stacks and BuffOverlayer 2,
			// Greater and GreaterEqual succeed, while Equal, Less and LessEqual fail.
			if(method==CompareMethod.Equal)
			{
				yield return Overlayer!=BuffOverlayer?NodeResult.Failure:NodeResult.Success;	
			}
			else if(method ==CompareMethod.Greater)
			{
				yield return Overlayer <= BuffOverlayer?NodeResult.Failure:NodeResult.Success;	
			}
			else if(method==CompareMethod.GreaterEqual)
			{
				yield return Overlayer<BuffOverlayer?NodeResult.Failure:NodeResult.Success;	
				
			}
			else if(method==CompareMethod.Less)
			{
				yield return Overlayer >=BuffOverlayer?NodeResult.Failure:NodeResult.Success;	
			}
			else if(method==CompareMethod.LessEqual)
			{
				yield return Overlayer >BuffOverlayer?NodeResult.Failure:NodeResult.Success;	
			}
			yield return NodeResult.Failure;
			
		}
		
		
		public override string ToString ()
		{
			return string.Format ("[Condition] 检查  是否有 id {0} 的buff ",BuffID);
		}
	}
}
