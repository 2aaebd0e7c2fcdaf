/*
 * Keeps an owned flag per item ID for heroes, skins, weapons and decorations, each in a
 * TSimpleNotifier so listeners can follow a single item. The constructor fills the four tables
 * from the game data managers with every known ID set to false. Server notifications then change
 * flags through _UpdateItemOwnState, which ignores IDs not registered at construction and raises
 * OnAddNewItem whenever a flag is set to true. Because the tables are built once, an ID the data
 * managers did not return at that moment can never be marked owned. Only hero delete notifications
 * set a flag back to false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using UnityEngine;
using selneRo.DataManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.DataManager.HeroSkins;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.DataManager.WeaponData;

namespace selneRo.GameLogic.Store
{
    /// <summary>
    /// 用户物品拥有状态管理器
    /// </summary>
    public class UserItemOwnStateMgr : TSingleton<UserItemOwnStateMgr>, IDisposable
    {
        /// <summary>
        /// 添加物品(包括英雄,皮肤,装备,物品(武器和饰品))；
        /// itemType : 物品类型；
        /// itemID : 物品ID；
        /// </summary>
        public event UnityEngine.Events.UnityAction<StoreItem.BelongingType, int> OnAddNewItem
        {
            // Custom accessors store subscribers in mOnAddNewItem, which _NotifyAddNewItem
            // invokes.
            add
            {
                mOnAddNewItem = (UnityEngine.Events.UnityAction<StoreItem.BelongingType, int>)Delegate.Combine(mOnAddNewItem, value);
            }
            remove
            {
                mOnAddNewItem = (UnityEngine.Events.UnityAction<StoreItem.BelongingType, int>)Delegate.Remove(mOnAddNewItem, value);
            }
        }
        private UnityEngine.Events.UnityAction<StoreItem.BelongingType, int> mOnAddNewItem;

        /// <summary>
        /// Outer key is the item type, inner key the item ID; the constructor adds exactly the
        /// Hero, Skin, Weapon and Decoration entries.
        /// </summary>
        private Dictionary<StoreItem.BelongingType, Dictionary<int, TSimpleNotifier<bool>>> mItemsDict = new Dictionary<StoreItem.BelongingType, Dictionary<int, TSimpleNotifier<bool>>>();

        public UserItemOwnStateMgr()
        {
            mItemsDict.Add(StoreItem.BelongingType.Hero, new Dictionary<int, TSimpleNotifier<bool>>());
            Dictionary<int, TSimpleNotifier<bool>> heroStateDict = mItemsDict[StoreItem.BelongingType.Hero];
            // Only character data with RoleType 0 are registered as heroes.
            IEnumerator heroDataEnumerator = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetEnumeratorByFunc((DynamicCharactorData data) => {
                return (data.RoleType == 0);
            });
            while (heroDataEnumerator.MoveNext())
            {
                DynamicCharactorData heroData = heroDataEnumerator.Current as DynamicCharactorData;
                // A repeated ID keeps its first entry instead of making Add throw.
                if (heroStateDict.ContainsKey(heroData.RoleID))
                {
                    continue;
                }
                heroStateDict.Add(heroData.RoleID, new TSimpleNotifier<bool>(false));
            }

            mItemsDict.Add(StoreItem.BelongingType.Skin, new Dictionary<int, TSimpleNotifier<bool>>());
            Dictionary<int, TSimpleNotifier<bool>> skinStateDict = mItemsDict[StoreItem.BelongingType.Skin];
            // A null skin or weapon list leaves that table empty, so no ID of that type can be
            // marked owned.
            System.Collections.Generic.IList<HeroSkinsData> skinsArray = HeroSkinsDataManager.GetInstance().GetAllData();
            if (skinsArray != null)
            {
                for (int i = 0; i < skinsArray.Count; i++)
                {
                    if (skinStateDict.ContainsKey(skinsArray[i].ID))
                    {
                        continue;
                    }
                    skinStateDict.Add(skinsArray[i].ID, new TSimpleNotifier<bool>(false));
                }
            }

            mItemsDict.Add(StoreItem.BelongingType.Weapon, new Dictionary<int, TSimpleNotifier<bool>>());
            Dictionary<int, TSimpleNotifier<bool>> weaponStateDict = mItemsDict[StoreItem.BelongingType.Weapon];
            var weaponArray = WeaponeDataManager.GetInstance().GetAllData();
            if (weaponArray != null)
            {
                for (int i = 0; i < weaponArray.Count; i++)
                {
                    if (weaponStateDict.ContainsKey(weaponArray[i].ID))
                    {
                        continue;
                    }
                    weaponStateDict.Add(weaponArray[i].ID, new TSimpleNotifier<bool>(false));
                }
            }

            mItemsDict.Add(StoreItem.BelongingType.Decoration, new Dictionary<int, TSimpleNotifier<bool>>());
            Dictionary<int, TSimpleNotifier<bool>> decorationStateDict = mItemsDict[StoreItem.BelongingType.Decoration];

            // Decorations are the battle props whose ClassType is Decoration.
            IEnumerator decorationDataEnumerator = TSingleton<BattlePropManager>.GetInstance().GetEnumerator((BattleProp prop) => {
                return (prop.ClassType == PropClassType.Decoration);
            });
            while (decorationDataEnumerator.MoveNext())
            {
                BattleProp decorationData = decorationDataEnumerator.Current as BattleProp;
                if (decorationStateDict.ContainsKey(decorationData.ID))
                {
                    continue;
                }
                decorationStateDict.Add(decorationData.ID, new TSimpleNotifier<bool>(false));
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Unknown types and unregistered IDs both read as not owned.
        /// </summary>
        public bool GetItemOwnState(StoreItem.BelongingType itemType, int itemID)
        {
            if (mItemsDict.ContainsKey(itemType))
            {
                Dictionary<int, TSimpleNotifier<bool>> itemsDict = mItemsDict[itemType];
                if (itemsDict.ContainsKey(itemID))
                {
                    return itemsDict[itemID].Value;
                }
            }

            return false;
        }

        public void AddItemOwnStateListner(StoreItem.BelongingType itemType, int itemID, UnityEngine.Events.UnityAction<bool, bool> listener)
        {
            if (listener == null)
            {
                return;
            }

            // The indexer throws KeyNotFoundException for a type other than the four registered
            // ones; an unregistered ID is ignored silently.
            Dictionary<int, TSimpleNotifier<bool>> itemsDict = mItemsDict[itemType];
            if (itemsDict.ContainsKey(itemID) == false)
            {
                return;
            }

            itemsDict[itemID].AddListener(listener);
        }

        public void RemoveItemOwnStateListner(StoreItem.BelongingType itemType, int itemID, UnityEngine.Events.UnityAction<bool, bool> listener)
        {
            if (listener == null)
            {
                return;
            }

            Dictionary<int, TSimpleNotifier<bool>> itemsDict = mItemsDict[itemType];
            if (itemsDict.ContainsKey(itemID) == false)
            {
                return;
            }

            itemsDict[itemID].RemoveListener(listener);
        }

        internal void OnServerNotifyInitOwnedHero(List<CharHeroData> list)
        {
            if (list == null)
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                _UpdateItemOwnState(StoreItem.BelongingType.Hero, list[i].hero_id, true);
            }
        }

        internal void OnServerNotifyUpdateHero(ServerUpDataType type, int roleID, int endTime = 0x7fffffff)
        {
            // add, or update with endTime 0, marks the hero owned; delete clears it; update with
            // any other endTime, including the 0x7fffffff default, changes nothing.
            if ((type == ServerUpDataType.add) || 
                ((type == ServerUpDataType.update) && (endTime == 0)))
            {
                _UpdateItemOwnState(StoreItem.BelongingType.Hero, roleID, true);
            }
            else if (type == ServerUpDataType.delete)
            {
                _UpdateItemOwnState(StoreItem.BelongingType.Hero, roleID, false);
            }
        }

        internal void OnServerNotifyInitOwnedSkins(List<int> list)
        {
            if (list == null)
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                // Skin, weapon and decoration notifications only set flags to true.
                _UpdateItemOwnState(StoreItem.BelongingType.Skin, list[i], true);
            }
        }

        internal void OnServerNotifyUpdateSkin(List<int> list)
        {
            if (list == null)
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                _UpdateItemOwnState(StoreItem.BelongingType.Skin, list[i], true);
            }
        }
        
        internal void OnServerNotifyInitWeaponList(List<int> list)
        {
            if (list == null)
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                _UpdateItemOwnState(StoreItem.BelongingType.Weapon, list[i], true);
            }
        }

        internal void OnServerNotifyAddWeapon(List<int> list)
        {
            if (list == null)
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                _UpdateItemOwnState(StoreItem.BelongingType.Weapon, list[i], true);
            }
        }

        internal void OnServerNotifyInitFrameList(List<int> list)
        {
            if (list == null)
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                _UpdateItemOwnState(StoreItem.BelongingType.Decoration, list[i], true);
            }
        }

        internal void OnServerNotifyAddFrame(List<int> list)
        {
            if (list == null)
            {
                return;
            }

            for (int i = 0; i < list.Count; i++)
            {
                _UpdateItemOwnState(StoreItem.BelongingType.Decoration, list[i], true);
            }
        }

        private void _UpdateItemOwnState(StoreItem.BelongingType itemType, int itemID, bool ownState)
        {
            // Same precondition as the listener methods: itemType must be one of the four
            // registered types.
            Dictionary<int, TSimpleNotifier<bool>> itemsDict = mItemsDict[itemType];
            if (itemsDict.ContainsKey(itemID) == false)
            {
                return;
            }

            // Assigning Value goes through TSimpleNotifier, which is how per-item listeners added
            // by AddItemOwnStateListner are reached.
            itemsDict[itemID].Value = ownState;
            // OnAddNewItem fires on every true update, including one for an item already owned;
            // clearing a flag raises nothing.
            if (ownState)
            {
                _NotifyAddNewItem(itemType, itemID);
            }
        }

        private void _NotifyAddNewItem(StoreItem.BelongingType itemType, int itemID)
        {
            if (mOnAddNewItem != null)
            {
                mOnAddNewItem(itemType, itemID);
            }
        }
    }

}
