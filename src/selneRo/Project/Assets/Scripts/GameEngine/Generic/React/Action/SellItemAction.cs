/*
 * Sells one item from the actor's battle equipment bag. NodeTask fetches the bag for m_actorID,
 * scans its slots with a predicate that matches ItemID, and passes the first match's slot index to
 * the combat strategy's sell request. It succeeds only when that request is accepted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [ReactNode]
    [xReactNode("卖出道具行为")]
    public class SellItemAction : BaseActorNode
    {
        /// <summary>
        /// Matched against each slot's PropItem.ID; empty slots, whose PropItem is null, never
        /// match.
        /// </summary>
        [ReactVar]
        public int ItemID;

        override public System.Collections.Generic.IEnumerator<NodeResult> NodeTask()
        {
            #region 通用

            // The bag is looked up by m_actorID directly, without the usual actor initialisation.
            selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.PlayerBag mPack = xGameUtility.TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(m_actorID, BattleBagType.BattleEquipBag);
            if (mPack != null)
            {
                DevDebug.Log("SellItemAction");
                // The returned enumerator is advanced only once, and its Current is cast to
                // PlayerBagSlot to read the slot index.
                IEnumerator findResult = mPack.FindSlotByFun(
                (slot) =>
                {
                    if (slot.PropItem != null && slot.PropItem.ID == ItemID)
                    {
                        return true;
                    }
                    return false;
                }
                );

                // Only the first matching slot is sold, even if several hold the item.
                if (findResult.MoveNext())
                {
                    // The sell request is addressed by slot index, not by ItemID.
                    yield return xGameUtility.TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestSellBattleShopItem(m_actor, (findResult.Current as PlayerBagSlot).SlotIndex) ? NodeResult.Success : NodeResult.Failure;
                }
            }

            #endregion
            // Reached when there is no bag or no matching slot.
            yield return NodeResult.Failure;
        }

        public override string ToString()
        {
            return string.Format("[Action]卖出ID为{0}的道具", ItemID);
        }
    }
}
