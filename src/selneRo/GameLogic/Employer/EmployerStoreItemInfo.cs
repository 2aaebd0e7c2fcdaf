/*
 * Represents one employer-store item, an id with its commission cost and valid time, and works out
 * from outside data which group it belongs to and whether it can be exchanged. Reading itemType
 * the first time looks up the item's prop data, stores the group (Hero, Skin, Weapon or
 * OTHER_TYPE), and then calls UpdateItemState. UpdateItemState sets the state from ownership, from
 * whether a hero must be bought first, and from the player's commission balance. The state is
 * stored and is only recomputed by that call. ToString with '_' gives the
 * "id_commission_validTime" form that EmployerStoreInfo splits when it builds its item list.
 */
using System;
using selneRo.GameLogic.GameHallLogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameUtility;

namespace selneRo.GameLogic.Employer
{
    public class EmployerStoreItemInfo
    {
        /// <summary>
        /// The numeric values are explicit; keep them if they are compared or stored as numbers.
        /// </summary>
        public enum ItemState : int
		{
           CanExchange = 0,      //可兑换
           NeedBuyHero = 1,      //需先购买英雄
           Own = 2,              //已拥有
		   MoneyNoEnough = 3     //佣金额不足
		}

        /// <summary>
        /// Item types other than Hero, Skin and Weapon are grouped under this value.
        /// </summary>
        public const int OTHER_TYPE = 1000;
        /// <summary>
        /// 0 means the type is not resolved yet. It also stays 0 when no prop data exists for the
        /// id.
        /// </summary>
        private int mItemType = 0;

        /// <summary>
        /// Only the id is set here. commissionCount and validTime start at 0, and state starts at
        /// CanExchange, the enum's 0 value, until UpdateItemState runs.
        /// </summary>
        public EmployerStoreItemInfo(int itemId)
        {
            itemID = itemId;
        }

        public int itemID
        {
            get;
            private set;
        }

        public int commissionCount
        {
            get;
            internal set;
        }

        public int validTime
        {
            get;
            internal set;
        }
		
        public ItemState state
        {
            get;
            private set;
        }

        /// <summary>
        /// The type is looked up lazily and the state is refreshed at the same time. An item with
        /// no prop data stays 0 and is looked up again on each read.
        /// </summary>
        public int itemType
        {
            get
            {
                // The prop lookup runs only while the cache is 0. Once a type is stored, later
                // reads skip the lookup and never refresh state.
                if (mItemType == 0)
                {
                    BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(itemID);
                    Boolean isOTher = false;
                    if (prop != null)
                    {
                        isOTher = this.IsOtherType(prop.ClassType);
                        if (isOTher)
                        {
                            // Grouping every non-hero, non-skin, non-weapon type under one value
                            // lets EmployerStoreInfo.GetItemList(OTHER_TYPE) return all of them
                            // with a single filter.
                            mItemType = OTHER_TYPE;
                        }
                        else
                        {
                            mItemType = (int)prop.ClassType;
                        }
                    }
                    // This call runs even when the prop is missing, so the state still gets the
                    // price check. Once the type is cached, callers must call UpdateItemState
                    // themselves after the commission or ownership changes.
                    UpdateItemState();
                }
                return mItemType;
            }
        }

        /// <summary>
        /// True for every class type except Hero, Skin and Weapon.
        /// </summary>
        public bool IsOtherType(PropClassType type)
        {
            bool result = type != PropClassType.Hero && type != PropClassType.Skin
                && type != PropClassType.Weapon ? true : false;
            return result;
        }

        /// <summary>
        /// 更新状态
        /// </summary>
        public void UpdateItemState()
        {
            // The switch uses the cached field without triggering the lookup, so calling this
            // before itemType has ever been read switches on 0.
            int type = mItemType;
            switch (type)
            {
                case (int)PropClassType.Hero:
                    {
                        // Heroes have no prerequisite check. Ownership is tested first, so an
                        // owned hero shows Own even when the player could not afford it.
                        bool isOwner = StoreHelper.CheckShowOwned(StoreItem.BelongingType.Hero, itemID);
                        if (isOwner)
                        {
                            state = ItemState.Own;
                        }
                        else if (commissionCount <= TSingleton<UserData>.GetInstance().commission)
                        {
                            // The check includes equality, so a cost of 500 with a balance of 500
                            // gives CanExchange, while 501 against 500 gives MoneyNoEnough.
                            state = ItemState.CanExchange;
                        }
                        else
                        {
                            state = ItemState.MoneyNoEnough;
                        }
                        break;
                    }

                case (int)PropClassType.Skin:
                    {
                        bool isOwner = StoreHelper.CheckShowOwned(StoreItem.BelongingType.Skin, itemID);
                        if (isOwner)
                        {
                            state = ItemState.Own;
                        }
                        else
                        {
                            // For skins and weapons, a missing hero takes priority over an
                            // unaffordable price.
                            bool needBuyHero = StoreHelper.CheckNeedBuyHero(StoreItem.BelongingType.Skin, itemID);
                            if (needBuyHero)
                            {
                                state = ItemState.NeedBuyHero;
                            }
                            else if (commissionCount <= TSingleton<UserData>.GetInstance().commission)
                            {
                                state = ItemState.CanExchange;
                            }
                            else
                            {
                                state = ItemState.MoneyNoEnough;
                            }
                        }
                        break;
                    }

                case (int)PropClassType.Weapon:
                    {
                        // This follows the skin branch exactly, with only the BelongingType
                        // changed.
                        bool isOwner = StoreHelper.CheckShowOwned(StoreItem.BelongingType.Weapon, itemID);
                        if (isOwner)
                        {
                            state = ItemState.Own;
                        }
                        else
                        {
                            bool needBuyHero = StoreHelper.CheckNeedBuyHero(StoreItem.BelongingType.Weapon, itemID);
                            if (needBuyHero)
                            {
                                state = ItemState.NeedBuyHero;
                            }
                            else if (commissionCount <= TSingleton<UserData>.GetInstance().commission)
                            {
                                state = ItemState.CanExchange;
                            }
                            else
                            {
                                state = ItemState.MoneyNoEnough;
                            }
                        }
                        break;
                    }
                // This branch covers OTHER_TYPE items, unresolved 0 items, and any other class
                // value. It has no ownership check, so only the price decides.
                default:
                    {
                        if (commissionCount <= TSingleton<UserData>.GetInstance().commission)
                        {
                            state = ItemState.CanExchange;
                        }
                        else
                        {
                            state = ItemState.MoneyNoEnough;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Produces "itemID c commissionCount c validTime" with no spaces. For example, c = '_'
        /// gives "101_500_7".
        /// </summary>
        public  String ToString(char c)
        {
            // This method adds an overload and does not override object.ToString, so a call to
            // ToString() with no arguments returns the type name instead.
            return String.Format("{0}{1}{2}{3}{4}", itemID,c ,commissionCount,c,validTime);
        }
     }
}
