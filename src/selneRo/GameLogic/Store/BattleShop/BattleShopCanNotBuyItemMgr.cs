/*
 * Tracks which battle-shop items the player is blocked from buying and shows a UI message when a
 * purchase is refused. Init listens for the battle start. On the first start that listener is
 * swapped for a slot-change listener on the main hero's equipment bag, and that bag is cached. In
 * custom map mode each slot change rebuilds a local block list from the diamond items held and
 * their combination components. A second block list and a super-item flag come from server
 * notifications, and CheckCanBuyAndShowTips consults all three. Dispose detaches the listeners and
 * clears both lists.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.DataManager.Item;
using selneRo.DataManager.UIString;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Utility;
using xGameUtility;

namespace selneRo.GameLogic.Store.BattleShop
{
    public class BattleShopCanNotBuyItemMgr : TSingleton<BattleShopCanNotBuyItemMgr>, System.IDisposable
    {
        /// <summary>
        /// Equipment bag of the main hero, set when the battle starts; while it is null,
        /// UpdateCanNotBuyList does nothing.
        /// </summary>
        private PlayerBag mCurrentHeroBag;
        /// <summary>
        /// Rebuilt from the bag contents: the diamond items held plus their combination components.
        /// </summary>
        private List<int> mCurrentCanNotBuyList = new List<int>();
        /// <summary>
        /// OnServerNotifyCanNotBuyItems replaces this field with the list it is given, so it holds
        /// the caller's list instance rather than a copy.
        /// </summary>
        private List<int> mServerNotifyCanNotBuyItemList = new List<int>();
        private TSimpleNotifier<bool> mBuySuperItemState = new TSimpleNotifier<bool>(false); //设置非极品道具不可购买后会翻转BuySuperItemStateValue
        private TValueNotifier<bool> mBuySuperItemStateValue = null;
        /// <summary>
        /// Created on first access as a wrapper around mBuySuperItemState, so readers see the value
        /// set by Init and OnServerNotifyCanBuySuperItem.
        /// </summary>
        public TValueNotifier<bool> BuySuperItemStateValue
        {
            get
            {
                if (mBuySuperItemStateValue == null)
                {
                    mBuySuperItemStateValue = new TValueNotifier<bool>(mBuySuperItemState);
                }

                return mBuySuperItemStateValue;
            }
        }

        public BattleShopCanNotBuyItemMgr()
        {

        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first refusal, and each shows its own UI
        /// string. Locally blocked items come first, then server-blocked items, then diamond items
        /// while super items are not allowed. Returns true only when none of these applies.
        /// </summary>
        public bool CheckCanBuyAndShowTips(int itemID)
        {
            if (IsCanNotBuyItem(itemID) == true)
            {
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(TSingleton<UIStringDataManager>.GetInstance().GetString(4001));
                return false;
            }

            if (IsServerNotifyCanNotBuyItem(itemID) == true)
            {
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(TSingleton<UIStringDataManager>.GetInstance().GetString(4002));

                return false;
            }

            if (TSingleton<BattleShopManager>.GetInstance().IsDiamondItem(itemID) == true && CanBuySuperItem() == false)
            {
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(TSingleton<UIStringDataManager>.GetInstance().GetString(3106));

                return false;
            }

            return true;
        }

        public bool IsCanNotBuyItem(int itemID)
        {
            return mCurrentCanNotBuyList.Contains(itemID);
        }

        public bool IsServerNotifyCanNotBuyItem(int itemID)
        {
            // A null argument never replaces the field, so this check only matters if the field is
            // null from the start.
            if (mServerNotifyCanNotBuyItemList == null)
            {
                return false;
            }

            return mServerNotifyCanNotBuyItemList.Contains(itemID);
        }

        public bool CanBuySuperItem()
        {
            return BuySuperItemStateValue.Value;
        }

        /// <summary>
        /// Must run before the battle starts, or the bag listener is never attached. It also resets
        /// the super-item permission to false.
        /// </summary>
        public void Init()
        {
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(OnBattleStartStateChanged);

            mBuySuperItemState.Value = false;
        }

        /// <summary>
        /// Undoes Init and the battle-start hookup. The slot listener is removed only when a main
        /// hero ID above zero is available, which is the same condition under which it was added.
        /// </summary>
        public void Dispose()
        {
            mCurrentCanNotBuyList.Clear();

            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(OnBattleStartStateChanged);

            int playerHeroID = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
            if (playerHeroID > 0)
            {
                TSingleton<BattlePlayerBagManager>.GetInstance().RemoveBattleBagSlotChangeListener(playerHeroID, OnBagSlotItemChanged);
            }

            mCurrentHeroBag = null;

            mServerNotifyCanNotBuyItemList.Clear();
        }

        /// <summary>
        /// This listener fires once. On the first change to started it removes itself, so later
        /// start notifications cannot add the slot listener again. A main hero ID of zero or less
        /// leaves no bag cached and attaches no slot listener.
        /// </summary>
        private void OnBattleStartStateChanged(bool cur, bool last)
        {
            if (cur == true)
            {
                TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(OnBattleStartStateChanged);

                int playerHeroID = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
                if (playerHeroID > 0)
                {
                    TSingleton<BattlePlayerBagManager>.GetInstance().AddBattleBagSlotChangeListener(playerHeroID, OnBagSlotItemChanged);
                    mCurrentHeroBag = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(playerHeroID, BattleBagType.BattleEquipBag);
                }
            }
        }

        /// <summary>
        /// The slot index is ignored: any change rebuilds the whole list, and only in custom map
        /// mode.
        /// </summary>
        private void OnBagSlotItemChanged(int slotIndex)
        {
            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.Custom)
            {
                UpdateCanNotBuyList();
            }
        }

        private void UpdateCanNotBuyList()
        {
            if (mCurrentHeroBag == null)
            {
                return;
            }

            // Clearing first means items that have left the bag stop being blocked.
            mCurrentCanNotBuyList.Clear();

            //背包已有道具
            var itor = mCurrentHeroBag.FindSlotByFun((PlayerBagSlot slot) => { return slot.PropItem != null && slot.ItemCount > 0; });
            while (itor.MoveNext() == true)
            {
                var slot = itor.Current as PlayerBagSlot;
                if (slot == null)
                {
                    continue;
                }

                _AddCanNotBuyItemsFromItemID(slot.PropItem.ID);
            }
        }

        /// <summary>
        /// Example: if diamond item 501 combines from 301 and 302 and 501 is in the bag, the list
        /// gains 501, 301 and 302. The duplicate check covers only the held item, and components
        /// are appended as they are. Repeats do not change Contains results.
        /// </summary>
        private void _AddCanNotBuyItemsFromItemID(int itemID)
        {
            if (mCurrentCanNotBuyList.Contains(itemID) == true)
            {
                return;
            }

            //战场中非合成石的都可以重复购买
            if (TSingleton<BattleShopManager>.GetInstance().IsDiamondItem(itemID) == false)
            {
                return;
            }

            mCurrentCanNotBuyList.Add(itemID);

            //添加半身不遂
            var curData = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(itemID);
            if(curData != null && curData.CombinItems != null)
            {
                for(int i=0;i<curData.CombinItems.Count;i++)
                {
                    mCurrentCanNotBuyList.Add(curData.CombinItems[i]);
                }
            }
        }

        /// <summary>
        /// A null argument is ignored, and the previous list stays in effect.
        /// </summary>
        internal void OnServerNotifyCanNotBuyItems(List<int> canNotBuyItems)
        {
            if(canNotBuyItems != null)
            {
                mServerNotifyCanNotBuyItemList = canNotBuyItems;
            }
        }

        /// <summary>
        /// Allows super-item purchases until the next Init resets the flag.
        /// </summary>
        internal void OnServerNotifyCanBuySuperItem()
        {
            mBuySuperItemState.Value = true;
        }
    }
}
