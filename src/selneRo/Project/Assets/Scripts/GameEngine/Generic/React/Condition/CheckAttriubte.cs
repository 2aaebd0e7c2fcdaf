/*
 * Behaviour-tree condition that reads one integer attribute from the character, or from its
 * current enemy when CheckEnmey is set. It compares that attribute with the float Value using the
 * chosen CompareMethod. A failed read of the attribute disables the node and yields Failure.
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
	[xReactNode("检查属性条件")]
	public class CheckAttriubte:BaseActorNode
	{
		[ReactVar]
		public float Value;
		public CompareMethod method;
		[ReactVar]
		public bool CheckEnmey;

		int iAttribute;
		/// <summary>
		/// Key into DynamicData; defaults to INT_HP.
		/// </summary>
		public int ValueType =(int) CharactorDataDefine.EACTORDATA.INT_HP;
		public CheckAttriubte()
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
			// CheckEnmey true reads from the current enemy, false from the node's own character.
			DynamicCharactor actor= CheckEnmey==true? m_actor.CurrentEnemy:m_actor;
			if(!actor.DynamicData.GetValue(ValueType,out iAttribute))
			{
				this.enabled=false;
				yield return NodeResult.Failure;
			}
			// The int attribute is promoted to float for each comparison. For example, HP 30
			// against a Value of 30.5 passes Less and LessEqual and fails Equal.
			if(method==CompareMethod.Equal)
			{
				yield return iAttribute!=Value?NodeResult.Failure:NodeResult.Success;	
			}
			else if(method ==CompareMethod.Greater)
			{
				yield return iAttribute > Value?NodeResult.Success:NodeResult.Failure;	
			}
			else if(method==CompareMethod.GreaterEqual)
			{
				yield return iAttribute>=Value?NodeResult.Success:NodeResult.Failure;	

			}
			else if(method==CompareMethod.Less)
			{
				yield return iAttribute <Value?NodeResult.Success:NodeResult.Failure;	
			}
			else if(method==CompareMethod.LessEqual)
			{
				yield return iAttribute <=Value?NodeResult.Success:NodeResult.Failure;	
			}
			yield return NodeResult.Failure;

		}
		
		
		public override string ToString ()
		{
			return string.Format ("[Condition] {3} 属性 {0} {2} 于 {1} ",(CharactorDataDefine.EACTORDATA)ValueType,Value,method,CheckEnmey==false?"自己":"敌人");
		}
	}
}
