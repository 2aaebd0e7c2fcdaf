/*
 * Handles drop pickup, battle-shop trading and item use for player-versus-environment combat,
 * using bags kept by the BattlePlayerBagManager singleton. Pickup requests roll a drop box through
 * the inherited _SelectItems, check the target bag for room, then add props. Shop requests read
 * the current level's shop list and the actor's gold attribute, get a price from
 * BattleShopManager, and change gold and bag contents together. Item use resolves a bag from the
 * caller-given type and hands the action to the slot. Each request returns false at the first
 * lookup or check that fails.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.GameLogic.ItemUnit;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Store.BattleShop;
using selneRo.Project.Assets.Scripts.Prop;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameData.Charactor;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.EventProcesser
{
    public class PVEEventProcesser : BaseEventProcesser
    {
        /// <summary>
        /// Rolls the drop box of dropActor into the picker's battle consumable bag, then raises the
        /// actor-dead notification for dropActor. Nothing is added when there are fewer empty slots
        /// than rolled items.
        /// </summary>
        public override bool RequestPickItem(DynamicCharactor pickActor, DynamicCharactor dropActor)
        {
            if (pickActor == null)
            {
                return false;
            }

            if (dropActor == null)
            {
                return false;
            }

            // The iterator is drained into a list first, so the rolled count is known before free
            // slots are counted. Yielded values that are not BoxItemData are skipped.
            var dropItemIter = _SelectItems(dropActor.CombateData.DropID);

            var dropItemList = new List<BoxItemData>();
            while (dropItemIter.MoveNext())
            {
                var itemData = dropItemIter.Current as BoxItemData;
                if (itemData == null)
                {
                    continue;
                }

                dropItemList.Add(itemData);
            }

            // The target bag belongs to the picker's owner, found through OwnerID.
            var pack = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.OwnerID, BattleBagType.BattleComsumeBag);
            if (pack == null)
            {
                return false;
            }

            // Free slots are counted by walking the whole match iterator. For example, 2 free
            // slots and 3 rolled items refuses the pickup, while 3 free slots accepts it.
            var emptyIter = pack.FindSlotByFun(slot =>
            {
                if (slot != null && slot.PropItem == null)
                {
                    return true;
                }

                return false;
            });

            var emptyCount = 0;
            while (emptyIter.MoveNext())
            {
                emptyCount++;
            }

            if (emptyCount < dropItemList.Count)
            {
                return false;
            }

            // Each rolled entry adds one unit of its item, so a roll that yields the same item
            // twice adds it twice.
            for (var pickIndex = 0; pickIndex < dropItemList.Count; pickIndex++)
            {
                pack.AddProp(dropItemList[pickIndex].ItemID, 1);
            }

            // This is reached only after the items are added; every earlier refusal returns
            // without raising the event.
            var deadEventArgs = TEventArgs<DeadEventArgs>.AutoCreate();
            deadEventArgs.iDeadActorID = dropActor.InstanceID;
            deadEventArgs.iAttackActorID = dropActor.InstanceID;
            deadEventArgs.eAttackerType = (int)dropActor.staticData.RoleType;
            deadEventArgs.iAttackerTeam = dropActor.TeamID;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, dropActor, deadEventArgs);

            return true;
        }

        /// <summary>
        /// Rolls the box dorpID for the picker and routes all rolled items by the class type of the
        /// first rolled item. Battle consumables and battle equipment go into battle bags. Static
        /// consumables and store equipment are announced and recorded through ItemUnitMgr. Later
        /// items follow the first item's branch whatever their own class.
        /// </summary>
        public override bool RequestPickItem(DynamicCharactor pickActor, int dorpID)
        {
            if (pickActor == null)
            {
                return false;
            }

            var dropItemIter = _SelectItems(dorpID);

            var dropItemList = new List<BoxItemData>();
            while (dropItemIter.MoveNext())
            {
                var itemData = dropItemIter.Current as BoxItemData;
                if (itemData == null)
                {
                    continue;
                }

                dropItemList.Add(itemData);
            }

            // An empty roll refuses the pickup, which also keeps the read of dropItemList[0] below
            // in range.
            if (dropItemList.Count == 0)
            {
                DevDebug.Log("empty box" + dorpID);
                return false;
            }

            // check item type
            var prop = TSingleton<BattlePropManager>.GetInstance().GetData(dropItemList[0].ItemID);

            // Consumables use the same rule as the other overload: every rolled item needs its own
            // empty slot, or none is added.
            if (prop.ClassType == PropClassType.BattleConsumable)
            {
                var pack = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.OwnerID, BattleBagType.BattleComsumeBag);
                if (pack == null)
                {
                    return false;
                }

                var emptyIter = pack.FindSlotByFun(slot =>
                {
                    if (slot != null && slot.PropItem == null)
                    {
                        return true;
                    }

                    return false;
                });

                var emptyCount = 0;
                while (emptyIter.MoveNext())
                {
                    emptyCount++;
                }

                if (emptyCount < dropItemList.Count)
                {
                    return false;
                }

                for (var pickIndex = 0; pickIndex < dropItemList.Count; pickIndex++)
                {
                    pack.AddProp(dropItemList[pickIndex].ItemID, 1);
                }
            }

            // Equipment needs only one empty slot to start. Each successful add equips the current
            // empty slot and advances the iterator. With 1 free slot and 2 items, the first item
            // is added and equipped, then the loop stops because MoveNext fails. The loop also
            // stops at the first add that fails.
            if (prop.ClassType == PropClassType.BattleEquipment)
            {
                var pack = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.OwnerID, BattleBagType.BattleEquipBag);
                if (pack == null)
                {
                    return false;
                }

                var emptyIter = pack.FindSlotByFun(slot => slot.PropItem == null);
                if (!emptyIter.MoveNext())
                {
                    return false;
                }

                for (var pickIndex = 0; pickIndex < dropItemList.Count; pickIndex++)
                {
                    if (pack.AddProp(dropItemList[pickIndex].ItemID, 1))
                    {
                        (emptyIter.Current as PlayerBagSlot).EquipProp(pickActor, emptyIter.Current);

                        if (!emptyIter.MoveNext())
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Static consumables are not placed in a battle bag. Each rolled item raises a combat
            // message built from UI string 1390 and the item's quality-coloured name, then is
            // recorded with ItemUnitMgr.AddPickItem.
            if (prop.ClassType == PropClassType.StaticConsumable)
            {
                for (var pickIndex = 0; pickIndex < dropItemList.Count; pickIndex++)
                {
                    var itemProp = TSingleton<BattlePropManager>.GetInstance().GetData(dropItemList[pickIndex].ItemID);
                    var args = TEventArgs<NotifyMsgArgs>.AutoCreate();
                    var itemName = ItemUnit.FormatColorSting(TSingleton<BattlePropManager>.GetInstance().GetQualityColor(itemProp.Quality), itemProp.Name);
                    args.Msg = string.Format("{0}[{1}]", UIStringHelper.GetUIStringInfo(1390), itemName);

                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_NOTIFY_MESSAGE, null, args);

                    TSingleton<ItemUnitMgr>.GetInstance().AddPickItem(dropItemList[pickIndex].ItemID);
                }
            }

            // Store equipment takes the same announce-and-record path as static consumables.
            if (prop.ClassType == PropClassType.StoreEquipment)
            {
                for (var pickIndex = 0; pickIndex < dropItemList.Count; pickIndex++)
                {
                    var itemProp = TSingleton<BattlePropManager>.GetInstance().GetData(dropItemList[pickIndex].ItemID);
                    var args = TEventArgs<NotifyMsgArgs>.AutoCreate();
                    var itemName = ItemUnit.FormatColorSting(TSingleton<BattlePropManager>.GetInstance().GetQualityColor(itemProp.Quality), itemProp.Name);
                    args.Msg = string.Format("{0}[{1}]", UIStringHelper.GetUIStringInfo(1390), itemName);
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_NOTIFY_MESSAGE, null, args);
                    TSingleton<ItemUnitMgr>.GetInstance().AddPickItem(dropItemList[pickIndex].ItemID);
                }
            }

            // True is also returned when the first item's class matches none of the four branches,
            // in which case nothing is picked.
            return true;
        }
        /// <summary>
        /// Checks, without changing anything, whether a purchase would have enough gold and bag
        /// room. It refuses while the actor's dead state reads as false. It can therefore pass only
        /// when that state reads true or cannot be read.
        /// </summary>
        public override bool CheckBuyBattleShopItem(DynamicCharactor pickActor, int item_modelId)
        {
            if (pickActor == null)
            {
                return false;
            }

            var isDead = true;
            if (pickActor.GetState(EAttributeType.eAttr_Dead, out isDead) && !isDead)
            {
                return false;
            }

            var eqiupPlayerBag = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.OwnerID, BattleBagType.BattleEquipBag);
            if (eqiupPlayerBag == null)
            {
                return false;
            }

            var shopItemList = TSingleton<LevelInfoManager>.GetInstance().CurrentShopList;
            if (shopItemList == null)
            {
                return false;
            }

            // The item must be in the current level's shop list; the gold attribute must also be
            // readable.
            var shopItemData = shopItemList.Find(curitem => curitem.ID == item_modelId);
            if (shopItemData == null)
            {
                return false;
            }

            int itemValue;
            if (false == pickActor.DynamicData.GetValue(EAttributeType.eAttr_Gold, out itemValue))
            {
                return false;
            }

            var recycleList = new List<int>();
            // recycleList is handed to the price lookup, and the code below reads it as prop ids
            // to search for in the equipment bag.
            var itemPriceArg = TSingleton<BattleShopManager>.GetInstance().GetItemSellPrice(shopItemData.ID, pickActor.InstanceID, recycleList);
            int iPrice = itemPriceArg.GoldPrice;
            if (iPrice > itemValue)
            {
                return false;
            }

            // Finding any listed recycle prop in the bag is enough to report room, because the buy
            // path deletes that prop before adding. Otherwise an empty slot is required.
            if (recycleList.Count > 0)
            {
                for (var iIndex = 0; iIndex < recycleList.Count; iIndex++)
                {
                    var iter = eqiupPlayerBag.FindSlotByFun(slot => slot.PropItem != null && slot.PropItem.ID == recycleList[iIndex]);
                    if (iter.MoveNext())
                    {
                        return true;
                    }
                }
            }

            var emptyIter = eqiupPlayerBag.FindSlotByFun(slot => slot.PropItem == null);
            if (emptyIter.MoveNext())
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Buys a shop item and equips it. For the main hero only, BattleShopCanNotBuyItemMgr may
        /// refuse with a tip, and buying is refused while the hero is alive unless trusteeship AI
        /// is on. Other actors skip both checks.
        /// </summary>
        public override bool RequestBuyBattleShopItem(DynamicCharactor pickActor, int item_modelId)
        {
            if (pickActor == null)
            {
                return false;
            }

            if (pickActor.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                if(!TSingleton<BattleShopCanNotBuyItemMgr>.GetInstance().CheckCanBuyAndShowTips(item_modelId))
                {
                    return false;
                }
              
                var isDead = true;
                if (pickActor.GetState(EAttributeType.eAttr_Dead, out isDead) && !isDead && pickActor.AIType != CharactorDataDefine.EACTORAITYPE.ACTOR_TRUSTEESHIP_ON)
                {
                    return false;
                }
            }

            var eqiupPlayerBag = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.InstanceID, BattleBagType.BattleEquipBag);
            if (eqiupPlayerBag == null)
            {
                return false;
            }

            var shopItemList = TSingleton<LevelInfoManager>.GetInstance().CurrentShopList;
            if (shopItemList == null)
            {
                return false;
            }

            var shopItemData = shopItemList.Find(curitem => curitem.ID == item_modelId);
            if (shopItemData == null)
            {
                return false;
            }

            int itemValue;
            if (false == pickActor.DynamicData.GetValue(EAttributeType.eAttr_Gold, out itemValue))
            {
                return false;
            }

            var recycleList = new List<int>();
            var itemPriceArg = TSingleton<BattleShopManager>.GetInstance().GetItemSellPrice(shopItemData.ID, pickActor.InstanceID, recycleList);
            int iPrice = itemPriceArg.GoldPrice;
            if (iPrice > itemValue)
            {
                return false;
            }

            // Listed recycle props found in the bag are deleted before the empty-slot search, so
            // the slot they held can take the new item. These deletions stay in place even if the
            // later add does not happen.
            if (recycleList.Count > 0)
            {
                for (var iIndex = 0; iIndex < recycleList.Count; iIndex++)
                {
                    var iter = eqiupPlayerBag.FindSlotByFun(slot => slot.PropItem != null && slot.PropItem.ID == recycleList[iIndex]);
                    if (iter.MoveNext())
                    {
                        (iter.Current as PlayerBagSlot).DeleteProp();
                    }
                }
            }

            var emptyIter = eqiupPlayerBag.FindSlotByFun(slot => slot.PropItem == null);
            if (emptyIter.MoveNext())
            {
                // Gold is deducted only when AddProp succeeds. If it fails, gold and the slot are
                // left as they are and true is returned.
                if (eqiupPlayerBag.AddProp(shopItemData.ID, 1))
                {
                    // Subtracts the price computed above. For example, 500 gold with a price of
                    // 300 leaves 200.
                    pickActor.DynamicData.ModifyCurrentValue(EAttributeType.eAttr_Gold, curValue => curValue - iPrice);
                    (emptyIter.Current as PlayerBagSlot).EquipProp(pickActor, emptyIter.Current);
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sells the prop in the equipment slot at backpackIndex for the shop's SellGoldPrice times
        /// the slot's ItemCount. A prop that is not in the current shop list cannot be sold.
        /// </summary>
        public override bool RequestSellBattleShopItem(DynamicCharactor pickActor, int backpackIndex)
        {
            if (pickActor == null)
            {
                return false;
            }

            var mPack = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.InstanceID, BattleBagType.BattleEquipBag);
            if (mPack == null)
            {
                return false;
            }

            if (mPack.getSlot(backpackIndex).PropItem == null)
            {
                return false;
            }

            var shopItemList = TSingleton<LevelInfoManager>.GetInstance().CurrentShopList;
            if (shopItemList == null)
            {
                return false;
            }

            var shopItem = shopItemList.Find(curItem => curItem.ID == mPack.getSlot(backpackIndex).PropItem.ID);
            if (shopItem == null)
            {
                return false;
            }

            // Gold is credited before the slot is cleared because the amount reads the slot's
            // ItemCount. For example, a price of 50 with 2 items adds 100.
            pickActor.DynamicData.ModifyCurrentValue(EAttributeType.eAttr_Gold, curValue => curValue + (shopItem.SellGoldPrice * mPack.getSlot(backpackIndex).ItemCount));

            mPack.getSlot(backpackIndex).DeleteProp();
            mPack.getSlot(backpackIndex).UnEquipProp();

            // The skill effect is refreshed after the prop is deleted and unequipped, so it runs
            // on the emptied slot.
            mPack.UpdateSlotSkillEffect(pickActor, mPack.getSlot(backpackIndex));

            return true;
        }

        /// <summary>
        /// Uses the prop in a slot of the bag chosen by casting type to BattleBagType. For type 2,
        /// a prop whose equip skill cannot be used is still allowed when the actor's
        /// Select_INeedAnger state reads true.
        /// </summary>
        public override bool RequestUseItem(DynamicCharactor userActor, int type, int backpackIndex, short param1, short param2)
        {
            if (userActor == null)
            {
                return false;
            }

            var mPack = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(userActor.OwnerID, ((BattleBagType)type));
            if (mPack == null)
            {
                return false;
            }

            if (type == 2)
            {
                if (PropUseSkillHelper.CanUseEquipSKill(mPack.getSlot(backpackIndex).PropItem) == false)
                {
                    bool bInAngerFlag = false;
                    if (userActor.GetState(EAttributeType.Select_INeedAnger, out bInAngerFlag) == false
                        || bInAngerFlag == false)
                    {
                        return false;
                    }
                }
            }

            // A missing or empty slot refuses the request; otherwise the slot's UseProp decides
            // the result.
            if (mPack.getSlot(backpackIndex) == null || mPack.getSlot(backpackIndex).PropItem == null)
            {
                return false;
            }

            return mPack.getSlot(backpackIndex).UseProp(userActor, mPack.getSlot(backpackIndex));
        }

        /// <summary>
        /// Reports whether an item's skill can be used. A missing actor or bag gives Default_Error,
        /// and a missing or empty slot gives NoItem. Otherwise PropUseSkillHelper.CanUseskill
        /// decides from the prop's AttrModifierSkill.
        /// </summary>
        public override PropUseSkillHelper.UseSkillCheck CanUseItemSkill(DynamicCharactor userActor, int type, int backpackIndex, short param1, short param2)
        {
            if (userActor == null)
            {
                return PropUseSkillHelper.UseSkillCheck.Default_Error;
            }

            var mPack = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(userActor.OwnerID, ((BattleBagType)type));
            if (mPack == null)
            {
                return PropUseSkillHelper.UseSkillCheck.Default_Error;
            }

            if (mPack.getSlot(backpackIndex) == null || mPack.getSlot(backpackIndex).PropItem == null)
            {
                return PropUseSkillHelper.UseSkillCheck.NoItem;
            }

            return PropUseSkillHelper.CanUseskill(mPack.getSlot(backpackIndex).PropItem.AttrModifierSkill, userActor);
        }
    }
}
