/*
 * Behaviour-tree action nodes that buy battle-shop items for the node's actor through the combat
 * strategy's event processor. BuyItemAction buys a single item. BuySuitItemAction walks the item's
 * combination recipe recursively and tries to buy components when the whole item cannot be bought,
 * optionally skipping components the hero already holds. Both yield Failure when the actor ID is
 * 0, the actor cannot be initialised, or there is no battle equipment bag.
 */
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.DataManager.Item;
using System.Collections.Generic;
using React;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.Action
{
    [xReactNode("购买道具行为")]
    [ReactNode]
    public class BuyItemAction : BaseActorNode
    {
        [ReactVar]
        public int ItemID;
        public override IEnumerator<NodeResult> NodeTask()
        {

            if (m_actorID == 0)
            {
                yield return NodeResult.Failure;
            }

            // _InitParam resolves m_actor when it is not cached yet; if that fails, the node
            // disables itself.
            if (m_actor == null && !_InitParam())
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
            // The bag is fetched only to confirm it exists; the purchase itself goes through
            // RequestBuyBattleShopItem.
            PlayerBag mPack = BattlePlayerBagManager.GetInstance().GetPlayerBag(m_actorID, BattleBagType.BattleEquipBag);

            if (mPack != null)
            {
                yield return TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestBuyBattleShopItem(m_actor, ItemID) != true ? NodeResult.Failure : NodeResult.Success;
            }
            yield return NodeResult.Failure;
        }

        public override string ToString()
        {
            return string.Format("[Action]购买ID为{0}的道具", ItemID);
        }
    }

    [xReactNode("购买新装备道具行为")]
    [ReactNode]
    public class BuySuitItemAction : BaseActorNode
    {
        [ReactVar]
        public int ItemID;

        [ReactVar]
        public bool CheckItemHave;
        


        
        public override IEnumerator<NodeResult> NodeTask()
        {
            if (m_actorID == 0)
            {
                yield return NodeResult.Failure;
            }

            if (m_actor == null && !_InitParam())
            {
                enabled = false;
                yield return NodeResult.Failure;
            }
            PlayerBag mPack = BattlePlayerBagManager.GetInstance().GetPlayerBag(m_actorID, BattleBagType.BattleEquipBag);

            if (mPack == null)
            {
                yield return NodeResult.Failure;
            }
            yield return CanBuyItemPrice(ItemID) != true ? NodeResult.Failure : NodeResult.Success;
        }
        /// <summary>
        /// Reads BuyGoldPrice from the level's shop entry for the ItemID field, and gives 0 when
        /// there is no shop entry.
        /// </summary>
        int GetItemPrice(int StoreItemid)
        {
            DevDebug.Log("GetItemPrice");
            int iPrice = 0;
            ShopItemData shopdata = LevelInfoManager.GetInstance().findShopItem(ItemID);

            if (shopdata == null)
            {
                return iPrice;
            }
            iPrice = shopdata.BuyGoldPrice;

            return iPrice;
        }

        /// <summary>
        /// Without combination data the item cannot be bought here at all. With it, a direct
        /// purchase of the whole item is tried first.
        /// </summary>
        private bool CanBuyItemPrice(int buyID)
        {
            var combinationData = ShopItemCombinationDataMgr.GetInstance().GetDateByID(buyID);
            if (combinationData == null)
            {
                return false;
            }
            if (TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestBuyBattleShopItem(m_actor, buyID))
            {
                return true;
            }
            // Each component not already held (when CheckItemHave is set) is tried recursively.
            // Those purchase results are not collected, and the method yields false after the
            // loop. Example: item 300 made of 100 and 200, with 100 held, skips 100 and tries 200.
            if (combinationData.CombinItems.Count > 0)
            {
                for (int i = 0; i < combinationData.CombinItems.Count; i++)
                {
                    if (CheckHaveItem(combinationData.CombinItems[i]) && CheckItemHave)
                    {
                        continue;
                    }
                    CanBuyItemPrice(combinationData.CombinItems[i]);
                }
            }
            else
            {
                // A recipe with no components is a leaf. It is refused when already held and
                // CheckItemHave is set; otherwise the purchase is requested again.
                if (CheckHaveItem(buyID) && CheckItemHave)
                {
                    return false;
                }
                return TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestBuyBattleShopItem(m_actor, buyID);
            }
            return false;
        }

        private bool CheckHaveItem(int haveID)
        {
            // Only heroes are checked for held items; any other role type always reports not held.
            if (m_actor.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.HERO)
            {
                return false;
            }
            PlayerBag mPack = BattlePlayerBagManager.GetInstance().GetPlayerBag(m_actor.InstanceID, BattleBagType.BattleEquipBag);

            if (mPack != null)
            {
                if (mPack.HasItem(haveID))
                {
                    return true;
                }
            }
            return false;
        }
        public override string ToString()
        {
            return string.Format("[Action]购买新装备ID为{0}的道具", ItemID);
        }
    }


}
