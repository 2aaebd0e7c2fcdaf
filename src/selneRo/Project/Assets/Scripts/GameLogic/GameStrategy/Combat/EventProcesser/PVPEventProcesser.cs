/*
 * Handles the battle requests a player makes in PVP: picking up drops, checking and buying shop
 * items, recycling bag items and using items, plus two helpers that adjust target positions. Most
 * requests branch on whether the near-field connection reports connected. When it does, the client
 * applies the result itself (adding props, deducting money, equipping, raising the death event)
 * and notifies the server. Otherwise the client only validates and sends a request packet, and the
 * server produces the result. Each request returns false as soon as a precondition fails. Bags
 * come from the battle bag manager, shop rows from the level's current shop list, and money from
 * the actor's battle-money dynamic property.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using selneRo.GameLogic.Store.BattleShop;

namespace selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.EventProcesser
{
    public class PVPEventProcesser : BaseEventProcesser
    {
        /// <summary>
        /// 拾取掉落物品放入背包
        /// </summary>
        /// <param name="pickActor">拾取的角色</param>
        /// <param name="dropActor">掉落物品的角色</param>
        public override bool RequestPickItem(ConcreteCharactor.DynamicCharactor pickActor, ConcreteCharactor.DynamicCharactor dropActor)
        {
            //近场
            if(xGameUtility.TSingleton<RemoteScript.NearFieldManager>.GetInstance().IsConnected())
            {
                // Near-field branch. Every check below must pass before anything is added, so a
                // failed pick leaves the bag and the drop untouched.
                if(null == pickActor)
                {
                    return false;
                }

                if(null == dropActor)
                {
                    return false;
                }

                //暂时只处理自己
                if(pickActor.InstanceID != xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    return false;
                }

                // CombateData supplies the DropID that selects the dropped items; without it there
                // is nothing to pick.
                if(null == dropActor.CombateData)
                {
                    return false;
                }

                //检测拾起到背包内元素是否有足够的空间
                IEnumerator iterProp = _SelectItems(dropActor.CombateData.DropID);
                // The drop is collected into a list first because the space check needs its count
                // before any item is added. Entries that are not BoxItemData are skipped and take
                // no slot.
                List<DataManager.Item.BoxItemData> itemList = new List<DataManager.Item.BoxItemData>();
                while(iterProp.MoveNext())
                {
                    DataManager.Item.BoxItemData tempItem = iterProp.Current as DataManager.Item.BoxItemData;
                    if (null == tempItem)
                    {
                        continue;
                    }
                    itemList.Add(tempItem);
                }

                //检测背包空间
                GameLogic.PlayerBag.PlayerBag consumebag = xGameUtility.TSingleton<PlayerBag.ConcreateBag.BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.InstanceID, PlayerBag.ConcreateBag.BattleBagType.BattleComsumeBag);
                if(null == consumebag)
                {
                    return false;
                }

                // Counts the slots that exist and hold no prop. Each dropped item is added with
                // count 1 and needs its own empty slot. Example: 3 items and 2 empty slots give 2
                // < 3, so the method returns false and adds nothing.
                IEnumerator enumerator = consumebag.FindSlotByFun((GameLogic.PlayerBag.PlayerBagSlot slot) => 
                { 
                    if(slot != null && slot.PropItem == null)
                    {
                        return true;
                    }
                    return false;
                });
                int iEmptySpaceSize = 0;
                while(enumerator.MoveNext())
                {
                    iEmptySpaceSize++;
                }

                if (iEmptySpaceSize < itemList.Count)
                {
                    return false;
                }

                for (int i = 0; i < itemList.Count;i++ )
                {
                    // Items are added one at a time with count 1 each; the result of AddProp is
                    // not checked here.
                    consumebag.AddProp(itemList[i].ItemID, 1);
                }
                

                //死亡事件
                LevelScript.LevelUtility.DeadEventArgs eventargs = xGameUtility.TEventArgs<LevelScript.LevelUtility.DeadEventArgs>.AutoCreate();
                // The death notification for the drop actor is raised only after the items are in
                // the picker's bag.
                eventargs.iDeadActorID = dropActor.InstanceID;
                eventargs.iAttackActorID = dropActor.InstanceID; 
                // Attacker type and team are taken from the drop actor's own static data and team.
                eventargs.eAttackerType = (int)dropActor.staticData.RoleType;
                eventargs.iAttackerTeam = dropActor.TeamID;
                xGameUtility.TSingleton<LevelScript.LevelUtility.LevelEventManager>.GetInstance().RaiseEvent(LevelScript.LevelUtility.LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, dropActor, eventargs);

                //发送网络包，通知其他客户端掉落该
                xGameUtility.TSingleton<RemoteScript.NetManager>.GetInstance().SendToServerCombatProtcol((short)EServerProtocol.COMBATACT_DROPITEM,
                    new object[]
                    {
                        dropActor.InstanceID,
                        pickActor.InstanceID,
                        pickActor.TeamID,
                        0,//拾起装备就传递0，拾起道具就传递1
                        1,//不为空
                        0//没有捡东西就传0，捡东西传1
                    },
                    pickActor.TeamID,
                    1);
            }
            else//单机，客户端发送获得掉落物的请求，等待服务器给回来内容
            {
                // Standalone branch. It runs the same checks as the near-field branch but adds
                // nothing locally. Once the checks pass, it sends a get-box-drops request naming
                // the picker and the drop actor, and the server supplies the contents.
                if(null == pickActor)
                {
                    return false;
                }

                if (null == dropActor)
                {
                    return false;
                }

                //暂时只处理自己
                if (pickActor.InstanceID != xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID())
                {
                    return false;
                }

                if(null == dropActor.CombateData)
                {
                    return false;
                }

                //检测拾起到背包内元素是否有足够的空间
                IEnumerator iterProp = _SelectItems(dropActor.CombateData.DropID);
                List<DataManager.Item.BoxItemData> itemList = new List<DataManager.Item.BoxItemData>();
                while (iterProp.MoveNext())
                {
                    DataManager.Item.BoxItemData tempItem = iterProp.Current as DataManager.Item.BoxItemData;
                    if (null == tempItem)
                    {
                        continue;
                    }
                    itemList.Add(tempItem);
                }

                //检测背包空间
                GameLogic.PlayerBag.PlayerBag consumebag = xGameUtility.TSingleton<PlayerBag.ConcreateBag.BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.InstanceID, PlayerBag.ConcreateBag.BattleBagType.BattleComsumeBag);
                if (null == consumebag)
                {
                    return false;
                }

                IEnumerator enumerator = consumebag.FindSlotByFun((GameLogic.PlayerBag.PlayerBagSlot slot) =>
                {
                    if (slot != null && slot.PropItem == null)
                    {
                        return true;
                    }
                    return false;
                });
                int iEmptySpaceSize = 0;
                while (enumerator.MoveNext())
                {
                    iEmptySpaceSize++;
                }
                // A drop that would not fit is rejected here, so no request is sent for items the
                // bag could not hold.
                if (iEmptySpaceSize < itemList.Count)
                {
                    return false;
                }

                //发送网络包，请求获得掉落物
                xGameUtility.TSingleton<RemoteScript.NetManager>.GetInstance().SendToServerCombatProtcol((short)EClientProtocol.COMBATACT_GETBOXDROPS,
                    new object[]
                    {
                        pickActor.InstanceID,//玩家
                        dropActor.InstanceID//目标怪物
                    },
                    pickActor.TeamID,//队伍
                    (int)pickActor.AIType);//客户端与服务器内部的虚拟ai状态机状态量
            }
            // Both branches reach this point after the items were added or the request was sent.
            return true;
        }

        /// <summary>
        /// 挪动地图道具的请求，还没实现和掉落怪物一样元素
        /// </summary>
        /// <param name="pickActor"></param>
        /// <param name="dorpID"></param>
        /// <returns></returns>
        public override bool RequestPickItem(ConcreteCharactor.DynamicCharactor pickActor, int dorpID)
        {
            return true;
        }

        //检测购买商店道具
        public override bool CheckBuyBattleShopItem(ConcreteCharactor.DynamicCharactor pickActor, int item_modelId)
        {
            // Validates a purchase without changing anything. It returns false for a null actor or
            // for any failed check below.
            if(null == pickActor)
            {
                return false;
            }

            //客户端还有检测购买或者回收等容器是否已经满了
            bool buy_bVal = true;
            // GetState reports whether the state exists. Buying is blocked only when the state
            // exists and its value is false, so an actor without this state may buy.
            if (pickActor.GetState((int)AttriSumIndex.StopBuyShopItem, out buy_bVal))
            {
                if (!buy_bVal)
                {
                    return false;
                }
            }

            //获取商店道具
            PlayerBag.PlayerBag epack = xGameUtility.TSingleton<PlayerBag.ConcreateBag.BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.InstanceID, PlayerBag.ConcreateBag.BattleBagType.BattleEquipBag);
            // The equipment bag and the price lookup in this method are keyed by the actor's
            // InstanceID.
            if (null == epack)
            {
                return false;
            }
            List<DataManager.Item.ShopItemData> itemList = xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().CurrentShopList;
            if(null == itemList)
            {
                return false;
            }
            // The item must be on the level's current shop list; an ID that is not listed returns
            // false.
            DataManager.Item.ShopItemData curItemData = itemList.Find((DataManager.Item.ShopItemData curitem) =>
            {
                return curitem.ID == item_modelId;
            });
            if(null == curItemData)
            {
                return false;
            }

            //钱是否够
            int curGlod = 0;
            // An actor that has no battle-money value cannot buy.
            if (!pickActor.DynamicData.GetValue((int)BattleDynamicProperty.BDP_BattleMoney, out curGlod))
            {
                return false;
            }

            List<int> recycleList = new List<int>();
            // recycleList is passed in empty and is read after the call as the IDs of equipment
            // the purchase recycles.
            ItemPriceArg priceArg = xGameUtility.TSingleton<BattleShopManager>.GetInstance().GetItemSellPrice(curItemData.ID, pickActor.InstanceID, recycleList);
            int curPrice = priceArg.GoldPrice;
            //价格是否够
            if (curPrice > curGlod)
            {
                // Example: a price of 300 with 250 battle money returns false, while a price equal
                // to the money passes.
                return false;
            }

            //检测购买
            if (recycleList.Count > 0)
            {
                // If any recycled ID is found in the equipment bag, the purchase passes without
                // needing a free slot, because the near-field purchase deletes that slot's prop
                // first. The first match returns true.
                for (int iIndex = 0; iIndex < recycleList.Count; ++iIndex)
                {
                    IEnumerator recyleIter = epack.FindSlotByFun((GameLogic.PlayerBag.PlayerBagSlot slot) =>
                    {
                        if (null != slot.PropItem && slot.PropItem.ID == recycleList[iIndex])
                        {
                            return true;
                        }
                        return false;
                    });
                    
                    //找到回收装备就表示购买成功
                    if (recyleIter.MoveNext())
                    {
                        return true;                
                    }
                }
                
            }
            //检测装备背包是否有空位
            IEnumerator freeIster = epack.FindSlotByFun((GameLogic.PlayerBag.PlayerBagSlot slot) =>
            {
                // Otherwise the purchase needs at least one empty slot in the equipment bag.
                if (slot.PropItem == null)
                {
                    return true;
                }
                return false;
            });
            if (freeIster.MoveNext())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// //购买道具,都会购买到装备背包,点击烧杯的回收按钮的时候,丢弃的物品物品也放在装备上，等合成的时候检测一次装备背包和消费背包满不满
        /// </summary>
        /// <param name="pickActor"></param>
        /// <param name="item_modelId"></param>
        /// <returns></returns>
        public override bool RequestBuyBattleShopItem(ConcreteCharactor.DynamicCharactor pickActor, int item_modelId)
        {
            // Performs a purchase. Only the main hero goes through the can-not-buy list (which
            // shows its own tips) and the stop-buy state; other actors skip those two checks.
            if(null == pickActor)
            {
                return false;
            }

            //检测是否可以购买
            if(pickActor.InstanceID == xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                if(!xGameUtility.TSingleton<BattleShopCanNotBuyItemMgr>.GetInstance().CheckCanBuyAndShowTips(item_modelId))
                {
                    return false;
                }
                //客户端还有检测购买或者回收等容器是否已经满了
                bool buy_bVal = true;
                if (pickActor.GetState((int)AttriSumIndex.StopBuyShopItem, out buy_bVal))
                {
                    if (!buy_bVal)
                    {
                        return false;
                    }
                }
            }

            //获取商店道具
            PlayerBag.PlayerBag epack = xGameUtility.TSingleton<PlayerBag.ConcreateBag.BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.OwnerID, PlayerBag.ConcreateBag.BattleBagType.BattleEquipBag);
            // The bag and the price in this method are keyed by OwnerID, not InstanceID.
            if (null == epack)
            {
                return false;
            }
            List<DataManager.Item.ShopItemData> itemList = xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().CurrentShopList;
            if (null == itemList)
            {
                return false;
            }
            DataManager.Item.ShopItemData curItemData = itemList.Find((DataManager.Item.ShopItemData curitem) =>
            {
                return curitem.ID == item_modelId;
            });
            if (null == curItemData)
            {
                return false;
            }

            //钱是否够
            int curGlod = 0;
            if (!pickActor.DynamicData.GetValue((int)BattleDynamicProperty.BDP_BattleMoney, out curGlod))
            {
                return false;
            }

            List<int> recycleList = new List<int>();
            ItemPriceArg priceArg = xGameUtility.TSingleton<BattleShopManager>.GetInstance().GetItemSellPrice(curItemData.ID, pickActor.OwnerID, recycleList);
            int iPrice = priceArg.GoldPrice;
            //价格是否够
            if (iPrice > curGlod)
            {
                // iPrice is also captured by the money-deduction lambda below.
                return false;
            }

            //检测购买
            if (xGameUtility.TSingleton<RemoteScript.NearFieldManager>.GetInstance().IsConnected())
            {
                // Near-field: the client performs the whole purchase itself. For each recycled ID,
                // the first matching slot in the equipment bag has its prop deleted, which can
                // free a slot for the new item.
                if (recycleList.Count > 0)
                {
                    for (int iIndex = 0; iIndex < recycleList.Count; ++iIndex)
                    {
                        IEnumerator recyleIter = epack.FindSlotByFun((GameLogic.PlayerBag.PlayerBagSlot slot) =>
                        {
                            if (null != slot.PropItem && slot.PropItem.ID == recycleList[iIndex])
                            {
                                return true;
                            }
                            return false;
                        });

                        //回收装备，丢弃该装备
                        if (recyleIter.MoveNext())
                        {
                            ((PlayerBag.PlayerBagSlot)recyleIter.Current).DeleteProp();
                        }
                    }
                }
                // The free-slot search runs after recycling, so a slot emptied above counts as
                // free. If no slot is free, nothing is bought and the method still returns true.
                IEnumerator freeIster = epack.FindSlotByFun((GameLogic.PlayerBag.PlayerBagSlot slot) =>
                {
                    if (slot.PropItem == null)
                    {
                        return true;
                    }
                    return false;
                });
                if (freeIster.MoveNext())
                {
                    // Money is deducted, the item is equipped and its skill effect is updated only
                    // when AddProp succeeds. Equipping and the update use the free slot that the
                    // search returned.
                    if (epack.AddProp(curItemData.ID, 1))//只购买一件
                    {
                        //角色扣取金钱
                        pickActor.DynamicData.ModifyCurrentValue((int)BattleDynamicProperty.BDP_BattleMoney, (curValue) => { return curValue - iPrice; });

                        //角色穿装备
                        ((PlayerBag.PlayerBagSlot)freeIster.Current).EquipProp(pickActor, freeIster.Current);

                        //角色属性发生变化，更新技能状态
                        epack.UpdateSlotSkillEffect(pickActor, freeIster.Current);
                    }
                }

                // Afterwards the skill effects of every occupied slot are refreshed, because
                // recycling and the new item change the actor's attributes.
                IEnumerator eIter = epack.FindSlotByFun((GameLogic.PlayerBag.PlayerBagSlot slot) =>
                {
                    if (slot.PropItem == null)
                    {
                        return false;
                    }
                    return true;
                });
                while (eIter.MoveNext())
                {
                    epack.UpdateSlotSkillEffect(pickActor, eIter.Current);
                }
            }
            else 
            {
                // Standalone: the client validates and sends an exchange request, and the server
                // performs the purchase. Items of the battle-consumable class with subclass 5 skip
                // every bag-space check, while an ID the prop manager doesn't know does not skip
                // them.
                Prop.GameProp.ConcreteProp.BattleProp curShopItem = xGameUtility.TSingleton<Prop.GameProp.ConcreteProp.BattlePropManager>.GetInstance().GetData(item_modelId);
                //回收类道具不检测背包空位
                if (null != curShopItem && curShopItem.ClassType == Prop.GameProp.PropClassType.BattleConsumable && curShopItem.SubClass == 5)
                {
                }
                else
                {
                    IEnumerator freeIster = epack.FindSlotByFun((GameLogic.PlayerBag.PlayerBagSlot slot) =>
                    {
                        if (slot.PropItem == null)
                        {
                            return true;
                        }
                        return false;
                    });
                    //装备背包没有空位，检测是否可以有叠加的地方
                    if(null == recycleList || recycleList.Count == 0)
                    {
                        // Space is checked only when nothing is recycled; with recycled IDs the
                        // request is sent even if the bag is full.
                        if(!freeIster.MoveNext())
                        {
                            // With no empty slot, the purchase can still stack onto a slot that
                            // holds the same item ID with a count below that item's MaxCount.
                            // Example: a slot holding 2 of an item whose MaxCount is 3 allows the
                            // buy, but 3 of 3 returns false.
                            bool bfindAddPos = false;
                            //装备背包
                            IEnumerator addIster = epack.FindSlotByFun((GameLogic.PlayerBag.PlayerBagSlot slot) =>
                            {
                                if (null != slot.PropItem && slot.PropItem.ID == item_modelId)
                                {
                                    return true;
                                }
                                return false;
                            });
                            while(addIster.MoveNext())
                            {
                                PlayerBag.PlayerBagSlot curCheckSlot = addIster.Current as PlayerBag.PlayerBagSlot;
                                if (curCheckSlot.ItemCount < curCheckSlot.PropItem.MaxCount)
                                {
                                    bfindAddPos = true;
                                    break;
                                }
                            }
                            if(!bfindAddPos)
                            {
                                return false;
                            }
                        }
                    }
                }
                //请求服务器购买，发送网络消息，包含购买物品ID
                xGameUtility.TSingleton<RemoteScript.NetManager>.GetInstance().SendToServerCombatProtcol((short)EClientProtocol.COMBATACT_EXCHANGE, new object[] { 2, pickActor.OwnerID, item_modelId, 2 }, pickActor.TeamID, (int)pickActor.AIType);
            }
            // Both branches return true once the local purchase was attempted or the request was
            // sent.
            return true;
        }

        /// <summary>
        /// //回收道具，向服务器发送回收请求
        /// </summary>
        /// <param name="pickActor"></param>
        /// <param name="backpackIndex"></param>
        /// <returns></returns>
        public override bool RequestSellBattleShopItem(ConcreteCharactor.DynamicCharactor pickActor, int backpackIndex)
        {
            // Sells back one equipment-bag slot by sending a recycle request; nothing is removed
            // locally.
            if (null == pickActor)
            {
                return false;
            }

            GameLogic.PlayerBag.PlayerBag mPack = xGameUtility.TSingleton<PlayerBag.ConcreateBag.BattlePlayerBagManager>.GetInstance().GetPlayerBag(pickActor.InstanceID, PlayerBag.ConcreateBag.BattleBagType.BattleEquipBag);
            if (null == mPack)
            {
                return false;
            }

            // The slot at backpackIndex must hold a prop.
            if (null == mPack.getSlot(backpackIndex).PropItem)
            {
                return false;
            }

            LevelScript.LevelConfig.TeamStatics ts;
            // The actor's team must have statics registered in the level info.
            if (!xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetTeamStatics(pickActor.TeamID, out ts))
            {
                return false;
            }

            List<DataManager.Item.ShopItemData> itemList = xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().CurrentShopList;
            if (null == itemList)
            {
                return false;
            }
            // Only items that appear on the current shop list can be sold.
            DataManager.Item.ShopItemData curItemData = itemList.Find((DataManager.Item.ShopItemData curItem) =>
            {
                return curItem.ID == mPack.getSlot(backpackIndex).PropItem.ID;
            });
            if (null == curItemData)
            {
                return false;
            }
            // The request carries the owner and the slot index, and the server performs the
            // recycle.
            xGameUtility.TSingleton<RemoteScript.NetManager>.GetInstance().SendToServerCombatProtcol((short)EClientProtocol.COMBATACT_RECYCLEREQUEST, new object[] { 2, pickActor.OwnerID, backpackIndex }, pickActor.TeamID, (int)pickActor.AIType);

            return true;
        }

        /// <summary>
        /// //使用道具
        /// </summary>
        /// <param name="userActor"></param>
        /// <param name="type"></param>
        /// <param name="backpackIndex"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        public override bool RequestUseItem(ConcreteCharactor.DynamicCharactor userActor, int type, int backpackIndex, short param1, short param2)
        {
            // Uses the item in a bag slot, where type is the integer value of the battle bag type.
            if (null == userActor)
            {
                return false;
            }

            //不查背包状态，背包由客户端锁定

            GameLogic.PlayerBag.PlayerBag mPack = xGameUtility.TSingleton<PlayerBag.ConcreateBag.BattlePlayerBagManager>.GetInstance().GetPlayerBag(userActor.OwnerID, (PlayerBag.ConcreateBag.BattleBagType)type);
            if (null == mPack)
            {
                return false;
            }

            if (null == mPack.getSlot(backpackIndex).PropItem)
            {
                return false;
            }

            // Equipment whose skill the helper reports as unusable is blocked unless the actor has
            // the IgnoreCheckCanUseEquip state set to true. A missing state also blocks.
            if(type == (int)PlayerBag.ConcreateBag.BattleBagType.BattleEquipBag && !Prop.PropUseSkillHelper.CanUseEquipSKill(mPack.getSlot(backpackIndex).PropItem))
            {
                bool btemp = false;
                if(!userActor.GetState((int)AttriSumIndex.IgnoreCheckCanUseEquip,out btemp) || !btemp)
                {
                    return false;
                }
            }
            
            //近场就直接使用了，发消息没有意义
            if(xGameUtility.TSingleton<RemoteScript.NearFieldManager>.GetInstance().IsConnected())
            {
                // Near-field uses the slot's prop at once and returns the result of UseProp.
                return mPack.getSlot(backpackIndex).UseProp(userActor, mPack.getSlot(backpackIndex));
            }
            //单机用置空地址了，需要判断
            else
            {
                // param1 and param2 carry the target x and z in hundredths of a world unit; for
                // example, param1 250 becomes x = 2.5. y is fixed at 0.
                Vector3 TargetPos = new Vector3((param1 / 100f), 0, (param2 / 100f));
                TargetPos = _SelectCanBorn(TargetPos);

                // The position, possibly moved out of a fog wall, is encoded back to hundredths:
                // 2.5 becomes 250, and the cast to short drops any fraction.
                xGameUtility.TSingleton<RemoteScript.NetManager>.GetInstance().SendToServerCombatProtcol((short)EClientProtocol.COMBATACT_USEITEM,
                    new object[]
                    {
                        type,
                        userActor.InstanceID,
                        backpackIndex,
                        (short)(TargetPos.x * 100),
                        (short)(TargetPos.z * 100)
                    },
                    userActor.TeamID,
                    (int)userActor.AIType);
            }
            return true;
        }


        /// <summary>
        /// Uses the same lookup as RequestUseItem but only reports whether the item's skill can be
        /// used. It returns Default_Error for a null actor or bag and NoItem for a missing or empty
        /// slot. Otherwise it returns the helper's verdict on the item's AttrModifierSkill.
        /// </summary>
        public override Prop.PropUseSkillHelper.UseSkillCheck CanUseItemSkill(ConcreteCharactor.DynamicCharactor userActor, int type, int backpackIndex, short param1, short param2)
        {
            if (null == userActor)
            {
                return Prop.PropUseSkillHelper.UseSkillCheck.Default_Error;
            }

            //不查背包状态，背包由客户端锁定

            GameLogic.PlayerBag.PlayerBag mPack = xGameUtility.TSingleton<PlayerBag.ConcreateBag.BattlePlayerBagManager>.GetInstance().GetPlayerBag(userActor.OwnerID, (PlayerBag.ConcreateBag.BattleBagType)type);
            if (null == mPack)
            {
                return Prop.PropUseSkillHelper.UseSkillCheck.Default_Error;
            }

            if (null == mPack.getSlot(backpackIndex) || null == mPack.getSlot(backpackIndex).PropItem)
            {
                return Prop.PropUseSkillHelper.UseSkillCheck.NoItem;
            }

            return Prop.PropUseSkillHelper.CanUseskill(mPack.getSlot(backpackIndex).PropItem.AttrModifierSkill, userActor);
        }

        /// <summary>
        /// Returns targetPos unchanged when the actor or its transform is missing, or when the
        /// target is already walkable.
        /// </summary>
        protected Vector3 _SelectCanWalkDest(Vector3 targetPos, ConcreteCharactor.DynamicCharactor ac)
        {
            if(null == ac || null == ac.transform)
            {
                return targetPos;
            }
            //判断该位置是否可以行走
            if(Pathfinder.Instance.CheckPositionWithOutDy(targetPos))
            {
                return targetPos;
            }

            //不能就从角色位置寻找
            Vector3 dir = (ac.transform.position - targetPos).normalized;
            //每次递增0.1，直到可以行走为止
            for(float fOffset = 0.1f; fOffset < 10f; fOffset+= 0.1f)
            {
                // Steps from the target toward the actor 0.1 at a time, up to just under 10 units,
                // and returns the first walkable point. Example: if the target is blocked and the
                // point 0.3 toward the actor is walkable, that point is returned. If the actor
                // stands exactly on targetPos, the direction is zero, every step repeats the
                // target, and the original targetPos is returned.
                Vector3 tempPos = targetPos + dir * fOffset;
                if (Pathfinder.Instance.CheckPositionWithOutDy(tempPos))
                {
                    return tempPos;
                }
            }

            //如果没有找到，就回退到使用前的位置
            return targetPos;
        }

        /// <summary>
        /// Delegates to CombatStrategy's fog-wall position function when one is set; otherwise the
        /// position is returned unchanged.
        /// </summary>
        protected Vector3 _SelectCanBorn(Vector3 targetPos)
        {
            if (null != xGameUtility.TSingleton<CombatStrategy>.GetInstance().getPosNotInFogWallFunc)
            {
				return xGameUtility.TSingleton<CombatStrategy>.GetInstance().getPosNotInFogWallFunc(targetPos);
			}
			return targetPos;
		}
	}
}
