#region using

//System
using System.Collections.Generic;

//Library

//XGame
using selneRo;
using selneRo.DataManager.Item;
using selneRo.GameLogic;
using selneRo.GameLogic.Store.BattleShop;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameData.Charactor;
using xGameUtility;
using Object = System.Object;
using UnityEngine;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.RecommendEquipController
{
    /// <summary>
    /// Builds a per-hero list of recommended shop equipment and their component parts, each ranked
    /// by a priority value. It keeps that list in step with the hero's equipment bag and gold,
    /// raises a UI event when the top picks change, and can auto-buy parts for the main hero.
    /// Instances are pooled through TPoolClass, so Dispose must detach every listener before
    /// Recycle.
    /// </summary>
    public class RecommendEquipController : TPoolClass<RecommendEquipController>,
        IController<DynamicCharactor>
    {
        #region IController<DynamicCharactor>

        /// <summary>
        /// Nothing is persisted. The list is rebuilt whenever Context is assigned.
        /// </summary>
        public void Save(System.IO.BinaryWriter bw)
        {
        }

        /// <summary>
        /// Always reports success because Save writes nothing.
        /// </summary>
        public bool Load(System.IO.BinaryReader br)
        {
            return true;
        }

        public DynamicCharactor Context
        {
            // Listeners are removed from the old character before the new one is stored, so a
            // pooled instance never keeps callbacks on a previous hero. Assigning null only
            // detaches.
            set
            {
                if (m_context != null)
                {
                    m_context.DynamicData.RemoveDataChangeListener((int)EPropDataItem.EPI_MONEY,
                        _OnHeroMoneyChanged);

                    TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(BattleStart);
                }
                m_context = value;
                if (m_context != null)
                {
                    // Each recommended item gets priority (i + 1) * 10: the first is 10 and the
                    // second is 20. The tens digit later identifies its recommendation group in
                    // _GetItemPrior.
                    _rmdEquipPrices.Clear();
                    // The Lua state is static, so every instance shares the one most recently
                    // loaded here. IsShoes reads from it.
                    m_luaState = TSingleton<xGameUtility.UniluaManager.UniluaManager>.GetInstance().GetStateFromPackage("ShoesInstEffect");
                    var itemList = TSingleton<BattleShopHeroRecommondDataMgr>.GetInstance().GetHeroRecommondItemList(m_context.staticData.RoleID, TSingleton<LevelInfoManager>.GetInstance().CurrentMapID,false);
                    // With no recommendation list the setter returns before the money and
                    // battle-start listeners are attached. Such a character is never notified.
                    if (itemList == null)
                    {
                        return;
                    }
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        var itemid = itemList[i];
                        var item = TSingleton<LevelInfoManager>.GetInstance().GetShopItem(itemid);
                        // Items bought with diamonds are excluded. Only gold-priced shop items are
                        // recommended.
                        if (item == null || item.BuyDiamondPrice > 0)
                        {
                            continue;
                        }
                        _rmdEquipPrices.Add(new ItemPriceParam()
                        {
                            itemData = item,
                            itemPrice = item.BuyGoldPrice,
                            itemPrior = (i + 1)*10
                        });
                    }
                    // Expansion must run before sorting, so that parts sit next to their parent
                    // item in priority order.
                    _SetRecommendEquipPrice();
                    _SortRecommendEquipPrice();

                    m_context.DynamicData.AddDataChangeListener((int)EPropDataItem.EPI_MONEY,
                        _OnHeroMoneyChanged);

                    TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(BattleStart);
                    int state =0;
                    // If the global parameter cannot be read, auto-buying stays off. Only a value
                    // of 1 enables it.
                    if (!TSingleton<LevelInfoManager>.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_AUTOSTART_SONITEM, out state))
                    {
                        AutoSonItem = false;
                    }
                    else
                    {
                        AutoSonItem = (state == 1) ? true : false;
                    }
                }
            }
            get
            {
                return m_context;
            }
        }

        /// <summary>
        /// Registration is retried every frame until the equipment bag exists. Once _curHeroBag is
        /// set, this does nothing.
        /// </summary>
        public int Update(float fElpaseTime)
        {
            if (_curHeroBag == null)
            {
                RegisterHeroBagEvent();
            }
            return 0;
        }

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable { get; set; }

        public void onCVisible(bool bCVisible)
        {
          
        }

        /// <summary>
        /// _canBuyItems is static, so clearing it here also clears the list shared by every other
        /// instance.
        /// </summary>
        public void Reset()
        {
            _canBuyItems.Clear();
            _lastRecommendItems.Clear();
            _rmdEquipPrices.Clear();

            UnRegisterHeroBagEvent();
        }

        public void Dispose(bool bShouldRecycle)
        {
            // Assigning null detaches the money and battle-start listeners before Reset detaches
            // the bag slot listeners.
            Context = null;

            Reset();


            if (bShouldRecycle)
            {
                Recycle(this);
            }
        }

        #endregion



        /// <summary>
        /// Runs only when the battle-started flag turns true. It rebinds the bag listeners, prunes
        /// items the hero already owns, and replays the current gold through _OnHeroMoneyChanged.
        /// That produces the first recommendation without waiting for a gold change.
        /// </summary>
        public void BattleStart(bool cur, bool last)
        {
               if (cur)
               {
                   if (!CharactorHelper.IsValid(Context))
                   {
                       return;
                   }
                   // Unregistering first keeps slot listeners from being added twice when the bag
                   // was already registered.
                   UnRegisterHeroBagEvent();
                   RegisterHeroBagEvent();
                   int hero_money = 0;
                   RemoveHasEquip(-1);
                   Context.DynamicData.GetValue((int)EPropDataItem.EPI_MONEY, out hero_money);
                   _OnHeroMoneyChanged(hero_money, hero_money);
               }
        }

        public void Clear()
        {
            
        }
        /// <summary>
        /// Subscribes to item-count changes on every non-null slot of the hero's battle equipment
        /// bag. If the bag is not yet available, _curHeroBag stays null and Update retries later.
        /// </summary>
        private void RegisterHeroBagEvent()
        {
            if (m_context == null)
            {
                return;
            }
            _curHeroBag = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(m_context.InstanceID, BattleBagType.BattleEquipBag);
            if (_curHeroBag != null)
            {
                for (int i = 0; i < _curHeroBag.MaxCount; i++)
                {
                    if (_curHeroBag.getSlot(i) != null)
                    {
                        _curHeroBag.getSlot(i).AddItemCountChangeListener(_OnBagSlotItemChanged);
                    }
                }
            }
        }
        /// <summary>
        /// Clearing _curHeroBag lets Update and RemoveHasEquip detect that registration is needed
        /// again.
        /// </summary>
        private void UnRegisterHeroBagEvent()
        {
            if (_curHeroBag != null)
            {
                for (int i = 0; i < _curHeroBag.MaxCount; i++)
                {
                    if (_curHeroBag.getSlot(i) != null)
                    {
                        _curHeroBag.getSlot(i).RevemoItemCountChangeListener(_OnBagSlotItemChanged);
                    }
                }
                _curHeroBag = null;
            }
        }

        /// <summary>
        /// Prunes the recommendation list of owned items. With -1 it scans every occupied slot.
        /// Otherwise it handles only the given item id. An item is removed, together with its
        /// direct parts that are shop items, only when it has a combination entry. Items without an
        /// entry are left alone.
        /// </summary>
        private void RemoveHasEquip(int slitemid = -1)
        {
            if (_curHeroBag == null)
            {
                // This fallback retries the same registration as Update, so the equipment bag's
                // slot listeners are attached once the bag is found.
                RegisterHeroBagEvent();
            }
            if (_curHeroBag == null)
            {
                return;
            }
            var removeList = new List<int>();
            // Negative ids mean a full scan of the bag rather than one item.
            if (slitemid < 0)
            {
                for (int i = 0; i < _curHeroBag.MaxCount; i++)
                {
                    if (_curHeroBag.getSlot(i) == null || _curHeroBag.getSlot(i).PropItem == null)
                    {
                        continue;
                    }
                    ShopItemCombinationData shopcombinData = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(_curHeroBag.getSlot(i).PropItem.ID);
                    if (shopcombinData == null)
                    {
                        // Owned items with no combination entry are skipped; later slots are
                        // still checked.
                        continue;
                    }
                    removeList.Add(_curHeroBag.getSlot(i).PropItem.ID);
                    for (int j = 0 ; j < shopcombinData.CombinItems.Count; j++)
                    {
                        ShopItemData item = TSingleton<LevelInfoManager>.GetInstance().GetShopItem(shopcombinData.CombinItems[j]);
                        if (item == null)
                        {
                            continue;
                        }
                        removeList.Add(shopcombinData.CombinItems[j]);
                    }
                }

            }
            else
            {
                ShopItemCombinationData shopcombinData = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(slitemid);
                if (shopcombinData == null)
                {
                    return;
                }
                // The single-item path removes the item only if it has a combination entry,
                // matching the full-scan rule.
                removeList.Add(slitemid);
                for (int j = 0; j < shopcombinData.CombinItems.Count; j++)
                {
                    ShopItemData item = TSingleton<LevelInfoManager>.GetInstance().GetShopItem(shopcombinData.CombinItems[j]);
                    if (item == null)
                    {
                        continue;
                    }
                    removeList.Add(shopcombinData.CombinItems[j]);
                }
            }
          
   
            // Each _removeitem call drops only the first entry with that id. An id listed twice
            // here removes two entries.
            for (int ix = 0; ix < removeList.Count; ix++)
            {
                _removeitem(removeList[ix]);
            }
        }

        /// <summary>
        /// Expands each recommended item into its parts and the parts' parts, two levels deep.
        /// Example for the first item (priority 10): part no = 1 gets 10 + 2 = 12. Its sub-part no2
        /// = 1 gets 10 + 2 + 6 = 18. All of these stay in group 10.
        /// </summary>
        private void _SetRecommendEquipPrice()
        {
            var ItemList = new List<ItemPriceParam>();
            // New entries go into a side list and are appended after the loop. _rmdEquipPrices is
            // not grown while it is being iterated, so only the original top-level items are
            // expanded.
            for (int i = 0; i < _rmdEquipPrices.Count;i++ )
            {
                if (_rmdEquipPrices[i].itemData == null)
                {
                    continue;
                }
                ShopItemCombinationData shopcombinData = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(_rmdEquipPrices[i].itemData.ID);
                if (shopcombinData == null)
                {
                    // A recommended item with no combination entry gets no parts; later items are
                    // still processed.
                    continue;
                }
                for (int no = 0; no < shopcombinData.CombinItems.Count;no++ )
                {
                    ShopItemData item = TSingleton<LevelInfoManager>.GetInstance().GetShopItem(shopcombinData.CombinItems[no]);
                    if (item == null)
                    {
                        continue;
                    }
                    ItemList.Add(new ItemPriceParam()
                    {
                        itemData = item,
                        itemPrice = item.BuyGoldPrice,
                        itemPrior = _rmdEquipPrices[i].itemPrior + (no + 1)
                    });

                    // Only one more level of parts is expanded. Deeper recipes are not added.
                    ShopItemCombinationData shopcombinData2 = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(shopcombinData.CombinItems[no]);
                    if (shopcombinData2 == null)
                    {
                        continue;
                    }
                    // Sub-parts are offset by (no2 + 5) so they rank after most direct parts of
                    // the same item.
                    for (int no2 = 0; no2 < shopcombinData2.CombinItems.Count;no2++)
                    {
                        ShopItemData item2 = TSingleton<LevelInfoManager>.GetInstance().GetShopItem(shopcombinData2.CombinItems[no2]);
                        if (item2 == null)
                        {
                            continue;
                        }
                        ItemList.Add(new ItemPriceParam()
                        {
                            itemData = item2,
                            itemPrice = item2.BuyGoldPrice,
                            itemPrior = _rmdEquipPrices[i].itemPrior + (no + 1) + (no2 + 5)
                        });
                    }
                }
              
            }
            // Appending leaves entries unsorted. The caller sorts afterwards.
            for (int i = 0; i < ItemList.Count; i++)
            {
                _rmdEquipPrices.Add(ItemList[i]);
            }
        }
        /// <summary>
        /// Returns the first entry whose item id matches, or null. Entries with no itemData report
        /// id 0.
        /// </summary>
        private ItemPriceParam _finditem(int itemid)
        {
           return _rmdEquipPrices.Find((data) =>
            {
                return data.itemID == itemid;
            });
        }
        private void _removeitem(int itemid)
        {
            if (_finditem(itemid) != null)
            {
                _rmdEquipPrices.Remove(_finditem(itemid));
            }
        }
        /// <summary>
        /// Orders entries by priority only, ascending. Price changes affect which entries pass the
        /// gold filter, not their order.
        /// </summary>
        private void _SortRecommendEquipPrice()
        {
            _rmdEquipPrices.Sort((item1, item2) =>
            {
                return item1.itemPrior.CompareTo(item2.itemPrior);
            });
        }
        /// <summary>
        /// Called for any item-count change in an equipment slot. It first removes the bought item
        /// and its parts, then refreshes every remaining entry's price from the battle shop for
        /// this hero, then re-sorts.
        /// </summary>
        private void _OnBagSlotItemChanged(int slotIndex, int cur, int last)
        {
            if (m_context == null)
            {
                return;
            }
            RemoveItemsHasBought(slotIndex);
            for (int i = 0; i < _rmdEquipPrices.Count; i++)
            {
                selneRo.GameLogic.Store.BattleShop.ItemPriceArg itemsell = TSingleton<BattleShopManager>.GetInstance().GetItemSellPrice(_rmdEquipPrices[i].itemID, m_context.InstanceID, null);
                _rmdEquipPrices[i].itemPrice = itemsell.GoldPrice;
            }
            _SortRecommendEquipPrice();
        }

        /// <summary>
        /// Only reacts when the item now in that slot is still on the recommendation list. Its
        /// removal then goes through RemoveHasEquip's single-item path.
        /// </summary>
        private void RemoveItemsHasBought(int slotIndex)
        {
            if (_curHeroBag != null && _curHeroBag.getSlot(slotIndex) != null && _curHeroBag.getSlot(slotIndex).PropItem != null)
            {
                var prideparam = _rmdEquipPrices.Find((data) =>
                {
                    return data.itemID == _curHeroBag.getSlot(slotIndex).PropItem.ID;
                });
                if (prideparam != null)
                {
                    RemoveHasEquip(prideparam.itemID);
                }
            }
        }
        /// <summary>
        /// 主角金钱变化
        /// </summary>
        /// <param name="cur"></param>
        /// <param name="last"></param>
        private void _OnHeroMoneyChanged(int cur, int last)
        {
            // Recommendations are computed only during a battle and only for the main hero. Other
            // controllers never notify or auto-buy.
            if (!TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
            {
                return;
            }
			if (m_context.InstanceID!=TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
			{
			    return;
			}
            // Fills the static _canBuyItems with up to RecommendItemNum ids. The comparison
            // against the last notified list is order-sensitive.
            _GetCanRcmdItems(cur, _canBuyItems);
            if (IsRecommendChanged(_canBuyItems))
            {
                _NotifyRecommendItems(_canBuyItems);
            }
            else
            {
                // Auto-buy runs only when the recommendation did not change on this gold update,
                // the global auto-buy setting is on, and AutoSonItem is set.
                if (DefaultSettingDefine.IsAutoBuyEquip && AutoSonItem)
                {
                    // Because && binds tighter than ||, this reads: (mode below
                    // MapMode_StartPoint_Max and not NoReward) or either 3v3_5Style mode.
                    if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode < CombatMapMode.MapMode_StartPoint_Max &&
                        TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.MapMode_NoReward ||
                        TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == (CombatMapMode.MapMode_3v3_5Style_Blue) ||
                         TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == (CombatMapMode.MapMode_3v3_5Style_Red))
                    {
                        AutoBuyBattleShopItem();
                    }
                }
               
            }
        }
        #region 自动购买装备
        /// <summary>
        /// 自动购买装备
        /// </summary>
        private void AutoBuyBattleShopItem()
        {
            // Walks the recommendation list in priority order and attempts to buy each entry's
            // parts. skipDirectBuy is true, so each top-level entry is never bought whole from
            // here.
            if (!CharactorHelper.IsValid(m_context))
            {
                return;
            }
            if (m_context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return;
            }
            for (int i = 0; i < _rmdEquipPrices.Count;i++ )
            {
                BattleProp itemprop = TSingleton<BattlePropManager>.GetInstance().GetData(_rmdEquipPrices[i].itemID);
                CanBuyItemPrice(_rmdEquipPrices[i].itemID,true);
            }
        }
        /// <summary>
        /// 检查物品是否已拥有或不应购买,返回true表示不推荐购买该物品
        /// </summary>
        /// <param name="haveID"></param>
        /// <returns></returns>
        private bool CheckHaveItem(int haveID)
        {
            if (!CharactorHelper.IsValid(m_context))
            {
                return true;
            }
            if (m_context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return true;
            }
            if (m_context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_HERO)
            {
                return true;
            }
            var bag1 = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(m_context.InstanceID, BattleBagType.BattleEquipBag);
		
            if (bag1 != null)
            {
                if (bag1.HasItem(haveID) == true)
                {
                    return true;
                }
                // 是否是鞋子类型
                bool isShoes = IsShoes(haveID);
                    
                // 是否背包满了
                bool isbagfull = bag1.ISFullItem();
                // Looks for owned shoes. A match only blocks the candidate when the candidate
                // itself is a shoe and the owned shoe's combination entry lists parts.
                var enumerator = bag1.FindSlotByFun(slot => slot.PropItem != null && IsShoes(slot.PropItem.ID));
                while (enumerator.MoveNext())
                {
                    PlayerBagSlot curslot = enumerator.Current as PlayerBagSlot;
                    if (curslot == null || curslot.PropItem == null)
                    {
                        continue;
                    }
                    ShopItemCombinationData shopcombinData =TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(curslot.PropItem.ID);
                    if(shopcombinData!=null)
                    {
                        if (isShoes && shopcombinData.CombinItems.Count > 0)
                        {
                            return true;
                        }
                    }
                }

                // 如果背包满了
                if (bag1.ISFullItem())
                {
                    ShopItemCombinationData shopcombinData = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(haveID);
                    if (shopcombinData == null || shopcombinData.CombinItems.Count <= 0)
                    {
                        return true;
                    }
                    for (int i = 0; i < shopcombinData.CombinItems.Count; i++)
                    {
                        if (bag1.HasItem(shopcombinData.CombinItems[i]) == false)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
       /// <summary>
       /// 传入物品id,尝试购买该物品,
       /// 如果该物品有合成配方,则逐个购买尚未拥有的组成件
       /// </summary>
       /// <param name="buyID"></param>
       /// <param name="skipDirectBuy"></param>
       /// <returns></returns>
        private bool CanBuyItemPrice(int buyID,bool skipDirectBuy)
        {
            if (!CharactorHelper.IsValid(m_context))
            {
                return false;
            }
            if (m_context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return false;
            }
            ShopItemCombinationData shopcombinData = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(buyID);
            if (shopcombinData == null)
            {
                return false;
            }
			//组成件先尝试直接购买
            if (!skipDirectBuy && TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestBuyBattleShopItem(m_context,buyID))
            {
                return true;
            }
			//有合成配方时,逐个购买尚未拥有的组成件
            if (shopcombinData.CombinItems.Count > 0)
            {
                // Part purchases are attempted independently. Their results are not combined, and
                // this branch returns false.
                for (int i = 0; i < shopcombinData.CombinItems.Count; i++)
                {
                    if (CheckHaveItem(shopcombinData.CombinItems[i]) == true)
                    {
                        continue;
                    }
                    CanBuyItemPrice(shopcombinData.CombinItems[i], false);
                }
            }
            else
            {
                if (CheckHaveItem(buyID) == true)
                {
                    return false;
                }
                return TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestBuyBattleShopItem(m_context, buyID);
            } 
            
            return false;
        }
        #endregion
        /// <summary>
        /// Raises the UI event with a read-only view of the list. A copy is then kept in
        /// _lastRecommendItems for the next IsRecommendChanged comparison.
        /// </summary>
        private void _NotifyRecommendItems(List<int> recommendList)
        {
            TSingleton<UILogicManager>.GetInstance().
                RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyRecommendEquipment, recommendList.AsReadOnly());

            _lastRecommendItems.Clear();
            for (int i = 0; i < recommendList.Count; i++)
            {
                _lastRecommendItems.Add(recommendList[i]);
            }
        }
        /// <summary>
        /// 获取可买商品根据当前英雄的金钱值
        /// </summary>
        /// <param name="curHeroMoney"></param>
        /// <param name="canBuyItems"></param>
        private void _GetCanRcmdItems(int curHeroMoney, List<int> canBuyItems)
        {
            canBuyItems.Clear();

            if (m_context != null)
            {
                bool isShopActive = true;
                if (m_context.GetState((int)EBattleStateDefine.EBS_ActiveShop, out isShopActive) && !isShopActive)
                {
                    return;
                }
            }


            // An entry qualifies when gold covers its current price, it is still a shop item, none
            // of its non-recommend case items is flagged by CheckHaveItem, and CheckHaveItem does
            // not reject it. Example: with 500 gold, an entry priced 600 is skipped.
            for (int i = 0; i < _rmdEquipPrices.Count; i++)
            {
                if (curHeroMoney < _rmdEquipPrices[i].itemPrice)
                {
                    continue;
                }

                ShopItemData item = TSingleton<LevelInfoManager>.GetInstance().GetShopItem(_rmdEquipPrices[i].itemID);
                if (item == null)
                {
                    continue;
                }

                bool bFound = false;
                var noRcmdCaseList = item.NonRcmdCaseList;
                // The non-recommend cases are checked only while the bag listeners are registered.
                if (noRcmdCaseList != null && _curHeroBag != null)
                {
                    for (int id = 0; id < noRcmdCaseList.Count; id++)
                    {
                        if(CheckHaveItem(noRcmdCaseList[id]))
                        {
                            bFound = true;
                            break;
                        }
                    }
                }

                if (bFound)
                {
                    continue;
                }
			    if (CheckHaveItem(item.ID))
			    {
			        continue;
			    }
                canBuyItems.Add(_rmdEquipPrices[i].itemID);
            }

            // Narrows the qualifying ids to at most one per priority group.
            _GetItemPrior(canBuyItems);
        }
        /// <summary>
        /// 推荐装备部分,按推荐组(prior的十位对齐,即(i + 1) * 10)从小到大依次查找,
        /// 每组取第一个可购买的物品,凑满推荐数量或查完6组后终止,结果保存到_canBuyItems
        /// </summary>
        /// <param name="canBuyItems"></param>
        private void _GetItemPrior(List<int> canBuyItems)
        {
            List<int> recmdequip = new List<int>();
            List<int> recmdindex = new List<int>();
            int itemid = -1;
            for (int i = 0; i < 6; i++)
            {
                itemid = -1;
                for (int index = 0; index < canBuyItems.Count; index += 1)
                {
                    // Indices already matched by an earlier group are skipped. An id that appears
                    // under two groups is claimed by the first.
                    if (recmdindex.Contains(index))
                    {
                        continue;
                    }
                    if (_rmdEquipPrices.Find((ItemPriceParam data) =>
                    {
                        // 按十位取整
                        return (data.itemPrior/10*10 == (i + 1)*10) && data.itemID== canBuyItems[index];
                    }) != null)
                    {
                        if (itemid < 0)
                        {
                            itemid = canBuyItems[index];
                        }
                        recmdindex.Add(index);
                    }
                }
                // Ids of 0 or below are ignored, and an id already chosen is not added twice.
                if (itemid > 0 && recmdequip.Contains(itemid) == false)
                {
                    recmdequip.Add(itemid);
                }
                if (recmdequip.Count >= RecommendItemNum)
                {
                    break;
                }
            }
            // The result is written to the static _canBuyItems. From _OnHeroMoneyChanged that is
            // the same list passed in, so clearing it first leaves only the chosen ids.
            canBuyItems.Clear();
            for (int i = 0; i < recmdequip.Count; i++)
            {
                _canBuyItems.Add(recmdequip[i]);
            }
        }
        /// <summary>
        /// 检查LUA方法判断传入物品id是否是鞋子类物品
        /// </summary>
        /// <param name="shoeid"></param>
        /// <returns></returns>
        private bool IsShoes(int shoeid)
        {
            if (m_luaState == null)
            {
                return false;
            }
            bool isShoes = false;
            m_luaState.GetGlobal("IsShoes");
            m_luaState.PushInteger(shoeid);
            string luaResult = m_luaState.ToString(1);
            isShoes = (m_luaState.ToString(1).Equals("1"));
            m_luaState.Pop(1);
            return isShoes;
        }
        /// <summary>
        /// 如果当前的推荐方案长度和上一个长度不一致则说明不一致了   肯定是变化了、否则检查每个元素是否与上次一致，如果不是，每改变
        /// 推荐方案的改变
        /// </summary>
        /// <param name="curRecommendList"></param>
        /// <returns></returns>
        private bool IsRecommendChanged(List<int> curRecommendList)
        {
            if (curRecommendList.Count != _lastRecommendItems.Count)
            {
                return true;
            }
            bool bChanged = false;
            for (int i = 0; i < _lastRecommendItems.Count; i++)
            {
                if (_lastRecommendItems[i] != curRecommendList[i])
                {
                    bChanged = true;
                    break;
                }
            }
            return bChanged;
        }   
        /// <summary>
        /// Caps how many items _GetItemPrior returns per recommendation.
        /// </summary>
        private const int RecommendItemNum = 2;
        private DynamicCharactor m_context = null;
		private PlayerBag.PlayerBag _curHeroBag=null;

        /// <summary>
        /// The list most recently sent to the UI. It is empty until the first notification, so the
        /// first non-empty result always counts as a change.
        /// </summary>
        private List<int> _lastRecommendItems = new List<int>();
        /// <summary>
        /// Recommended items plus their expanded parts, sorted by itemPrior. Prices are refreshed
        /// whenever a bag slot changes.
        /// </summary>
        private List<ItemPriceParam> _rmdEquipPrices = new List<ItemPriceParam>();


        /// <summary>
        /// Read from a global combat parameter when Context is set. Together with the global
        /// auto-buy setting, it gates AutoBuyBattleShopItem.
        /// </summary>
        private bool AutoSonItem = false;
        /// <summary>
        /// Static, so it is shared by every controller instance. It holds the result of the latest
        /// _GetCanRcmdItems call.
        /// </summary>
        private static List<int> _canBuyItems = new List<int>();
        private static xGameUtility.Unilua.xGameLuaMgr m_luaState = null;
    }

    /// <summary>
    /// One entry in the recommendation list: the shop item, its current gold price, and its
    /// priority. The tens digit of the priority marks its group.
    /// </summary>
    public class ItemPriceParam
    {
        /// <summary>
        /// Reports 0 when no item data is set. Such entries cannot match real item ids.
        /// </summary>
        public int itemID
        {
            get { return itemData == null ? 0 : itemData.ID; }
        }
        public ShopItemData itemData = null;
        public int itemPrice = 0;
        public int itemPrior = 0;
        public List<int> itemCList = new List<int>();
    }
}
