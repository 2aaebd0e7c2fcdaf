/*
 * Behaviour-tree condition that divides one raw attribute of the character by one raw attribute of
 * its current enemy. It compares the quotient with ComparePercent using the chosen CompareMethod.
 * Unlike the percentage variant, no maximum values are involved. A failed attribute read disables
 * the node and yields Failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
	[global::React.ReactNode]
	[xReactNode("检查敌我双方的属性绝对值比较")]
	public  class CheckAttributeWithEnemy:BaseActorNode
	{
		public  CompareMethod method;
		[ReactVar]
		public float ComparePercent=1;
		volatile float CurPercent=0;
		
		public   int SelfValueType = (int)CharactorDataDefine.EACTORDATA.INT_HP;
		public   int TargetValueType= (int)CharactorDataDefine.EACTORDATA.INT_HP;
		/// <summary>
		/// Filled through out arguments on every run, so between runs they hold the last values
		/// read.
		/// </summary>
		int TargetiAttribute;
		int SelfiAttribute;
		public CheckAttributeWithEnemy()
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
			if(m_actor.CurrentEnemy==null)
			{
				yield return NodeResult.Failure;
			}
			DynamicCharactor actor=m_actor.CurrentEnemy;
			
			if(!actor.DynamicData.GetValue(TargetValueType,out TargetiAttribute))
			{
				this.enabled=false;
				yield return NodeResult.Failure;
			}
			if(!m_actor.DynamicData.GetValue(SelfValueType,out SelfiAttribute))
			{
				this.enabled=false;
				yield return NodeResult.Failure;
			}
			
			// Self 300 against enemy 200 gives 1.5, which passes Greater with ComparePercent 1. An
			// enemy value of 0 gives an infinite or NaN quotient.
			CurPercent=(float)SelfiAttribute/((float)TargetiAttribute);
			
			  
			// A NaN quotient fails all five comparisons, because every ordered or equality test
			// involving NaN is false.
			if(method==CompareMethod.Equal)
			{
				yield return CurPercent!=ComparePercent?NodeResult.Failure:NodeResult.Success;	
			}
			else if(method ==CompareMethod.Greater)
			{
				yield return CurPercent > ComparePercent?NodeResult.Success:NodeResult.Failure;	
			}
			else if(method==CompareMethod.GreaterEqual)
			{
				yield return CurPercent>=ComparePercent?NodeResult.Success:NodeResult.Failure;	
				
			}
			else if(method==CompareMethod.Less)
			{
				yield return CurPercent <ComparePercent?NodeResult.Success:NodeResult.Failure;	
			}
			else if(method==CompareMethod.LessEqual)
			{
				yield return CurPercent <=ComparePercent?NodeResult.Success:NodeResult.Failure;	
			}
			yield return NodeResult.Failure;
			
		}
		
		
		public override string ToString ()
		{
			return string.Format ("[Condition] 自己的{0} 属性值 是否{2} 敌人的{1}属性值的{3}倍  ",(CharactorDataDefine.EACTORDATA)SelfValueType,(CharactorDataDefine.EACTORDATA)TargetValueType,method,ComparePercent);
		}
	}
}
