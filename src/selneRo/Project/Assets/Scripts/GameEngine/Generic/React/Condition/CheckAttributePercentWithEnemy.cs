/*
 * Behaviour-tree condition that compares how full one attribute of the character is with how full
 * another attribute of its current enemy is. NodeTask reads both current values, looks up each
 * maximum through GetAttributeLimit, and divides the two ratios. It compares that quotient with
 * ComparePercent using the chosen CompareMethod. A failed read of any value or maximum disables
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
	[xReactNode("检查敌我双方的属性百分比比较")]
	public  class CheckAttributePercentWithEnemy:BaseActorNode
	{
		public  CompareMethod method;
		[ReactVar]
		public float ComparePercent=1;
		volatile float CurPercent=0;
		
		/// <summary>
		/// Keys into DynamicData stored as ints; both default to INT_HP, so by default the node
		/// compares HP ratios.
		/// </summary>
		public   int SelfValueType = (int)CharactorDataDefine.EACTORDATA.INT_HP;
		public   int TargetValueType= (int)CharactorDataDefine.EACTORDATA.INT_HP;
		
		public CheckAttributePercentWithEnemy()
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
				int tpvalue=0;
				if(!actor.DynamicData.GetValue(TargetValueType,out tpvalue))
				{
					this.enabled=false;
					yield return NodeResult.Failure;
				}
				// A result of -1 marks a maximum that could not be read.
				int tlimitvalue=GetAttributeLimit(actor,TargetValueType);
				if(tlimitvalue==-1)
				{
					this.enabled=false;
					yield return NodeResult.Failure;
				}
				int spvalue=0;
				if(!m_actor.DynamicData.GetValue(SelfValueType,out spvalue))
				{
					this.enabled=false;
					yield return NodeResult.Failure;
				}
				int slimitvalue=GetAttributeLimit(m_actor,SelfValueType);
				if(slimitvalue==-1)
				{
					this.enabled=false;
					yield return NodeResult.Failure;
				}
				// The result is (selfValue/selfMax) divided by (enemyValue/enemyMax). For example,
				// self 50/100 HP against enemy 80/100 gives 0.5 / 0.8 = 0.625. A maximum or an enemy
				// value of 0 makes a divisor zero and gives an infinite or NaN result.
				CurPercent=(float)spvalue/(float)slimitvalue/((float)tpvalue/(float)tlimitvalue);
			
			
			
			
			if(method==CompareMethod.Equal)
			{
				// Equal is an exact float test: a quotient of 0.625 matches only a ComparePercent
				// of exactly 0.625.
				yield return CurPercent!=ComparePercent?NodeResult.Failure:NodeResult.Success;	
			}
			else if(method ==CompareMethod.Greater)
			{
				// With a quotient of 0.625 and ComparePercent 1, Greater and GreaterEqual fail
				// while Less and LessEqual succeed.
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
		
		/// <summary>
		/// Maps INT_ENERGY to INT_MAXENERGY, INT_HP to INT_MAXHP and INT_XP to INT_MAXXP, and reads
		/// that maximum from the given character. It returns -1 when the maximum cannot be read.
		/// </summary>
		private int GetAttributeLimit(DynamicCharactor actor,int attibutevalue)
		{
			int ret=0;
			if(attibutevalue==(int)CharactorDataDefine.EACTORDATA.INT_ENERGY)
			{
				if(!actor.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.INT_MAXENERGY,out ret))
				{
					return -1;
				}
			}
			else if(attibutevalue==(int)CharactorDataDefine.EACTORDATA.INT_HP)
			{
				if(!actor.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.INT_MAXHP,out ret))
				{
					return -1;
				}
				
			}
			else if(attibutevalue==(int) CharactorDataDefine.EACTORDATA.INT_XP)
			{
				if (!actor.DynamicData.GetValue((int)CharactorDataDefine.EACTORDATA.INT_MAXXP,out ret)) 
				{
					return -1;
				}
			
			}
			
			// Any other attribute type returns 0. Callers accept 0 as a valid maximum and divide
			// by it.
			return ret;
		}
		public override string ToString ()
		{
			return string.Format ("[Condition] 自己的{0} 属性值 是否{2} 敌人的{1}属性值的{3}倍  ",(CharactorDataDefine.EACTORDATA)SelfValueType,(CharactorDataDefine.EACTORDATA)TargetValueType,method,ComparePercent);
		}
	}
}
