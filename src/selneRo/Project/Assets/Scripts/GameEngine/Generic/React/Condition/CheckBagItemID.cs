/*
 * Behaviour-tree condition that succeeds when the character has the HERO_CHARACTOR role type and
 * holds item ItemID in its bag of type BagType. The bag is fetched from BattlePlayerBagManager by
 * the character's InstanceID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Condition
{
	[global::React.ReactNode]
	[xReactNode("检查是否有道具条件")]
	public class CheckBagItemID:BaseActorNode
	{
		[ReactVar("道具ID")]
		public int ItemID;
		/// <summary>
		/// Defaults to BattleEquipBag.
		/// </summary>
		public BattleBagType BagType=BattleBagType.BattleEquipBag;
		public CheckBagItemID()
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
			// Characters of any other role type are never checked and yield Failure.
			if(m_actor.staticData.RoleType!=CharactorDataDefine.EACTORROLETYPE.HERO_CHARACTOR)
			{
				yield return NodeResult.Failure;
			}
			PlayerBag mPack = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(m_actor.InstanceID, BagType);
			// A missing bag gives Failure, just as a missing item does.
			if(mPack!=null&&mPack.HasItem(ItemID))
			{
				yield return NodeResult.Success;
			}
			yield return NodeResult.Failure;
		}
		
		
		public override string ToString ()
		{
			return string.Format ("[Condition] 检查 {1} 是否有 id {0} 的道具 ",ItemID,BagType);
		}
	}
}
