/*
 * Decides how a store item's buy area looks and, when the item is buyable, which prices to show.
 * ShowPriceInfo runs its checks in a fixed order: owned permanent item, off-sale reason, missing
 * required hero, time-limited item. The first check that applies sets the roots and returns. Only
 * if none applies does ShowPrice read the StoreItem from GameStoreDataManager and fill either a
 * single-price or a diamond-plus-gold layout. Awake copies widget references and the three check
 * flags from an XDataStoreItemPriceDisplay when present.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.Prop;
using selneRo.GameLogic.Store;
using static selneRo.Project.Assets.Scripts.DataManager.UserData;
using selneRo.DataManager.HeroSkins;
using selneRo.GameLogic.GameHallLogic;
using selneRo.DataManager.WeaponData;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

namespace selneRo.Project.UIScript
{

    public class StoreItemPriceDisplay : MonoBehaviour
    {
        public GameObject objCanBuyRoot;
        public GameObject objCanNotBuyRoot;
        public GameObject objOwnedTips;
        public UILabel lbCanNotBuyReason;

        public GameObject objOnePriceRoot;
        public GameObject objTwoPriceRoot;

        public UISprite sprOnePrice_PriceIcon;
        public UILabel lbOnePrice_PriceNum;
        public UILabel lbTwoPrice_DiamondNum;
        public UILabel lbTwoPrice_GoldNum;
        //limit
        public bool checkIsTimeLimitItem = false;
        /// <summary>
        /// When true, skins and equipment whose hero the user does not own show the NeedBuyHero
        /// reason.
        /// </summary>
        public bool needCheckUseHero = true;
        /// <summary>
        /// When true, an off-sale reason equal to UI string 1005 shows objPackageLimitIcon instead
        /// of reason text.
        /// </summary>
        public bool packageLimitUseIcon = false;
        public GameObject objPackageLimitIcon;

        #region UnityInterface
        void Awake()
        {
            XDataStoreItemPriceDisplay xUI = GetComponent<XDataStoreItemPriceDisplay>();
            if (xUI != null)
            {
                base.enabled = xUI.enabled;
                objCanBuyRoot = xUI.objCanBuyRoot;
                objCanNotBuyRoot = xUI.objCanNotBuyRoot;
                objOwnedTips = xUI.objOwnedTips;
                lbCanNotBuyReason = xUI.lbCanNotBuyReason;
                objOnePriceRoot = xUI.objOnePriceRoot;
                objTwoPriceRoot = xUI.objTwoPriceRoot;
                sprOnePrice_PriceIcon = xUI.sprOnePrice_PriceIcon;
                lbOnePrice_PriceNum = xUI.lbOnePrice_PriceNum;
                lbTwoPrice_DiamondNum = xUI.lbTwoPrice_DiamondNum;
                lbTwoPrice_GoldNum = xUI.lbTwoPrice_GoldNum;
                needCheckUseHero = xUI.needCheckUseHero;
                checkIsTimeLimitItem = xUI.checkIsTimeLimitItem;
                packageLimitUseIcon = xUI.packageLimitUseIcon;
                objPackageLimitIcon = xUI.objPackageLimitIcon;
            }
        }
        #endregion
        /// <summary>
        /// Each branch sets the buy, can't-buy, owned and reason widgets explicitly, because a
        /// reused tile may still show the state of a previous item; every widget is null-checked
        /// first.
        /// </summary>
        public void ShowPriceInfo(StoreItem.BelongingType itemType,int itemID)
        {
            // Owned permanent items stop here with only the owned tip visible under the can't-buy
            // root.
            bool isShowOwned = CheckShowOwned(itemType, itemID);
            if (isShowOwned)
            {
                if (objCanBuyRoot)
                {
                    objCanBuyRoot.SetActive(false);
                }
                if (objCanNotBuyRoot)
                {
                    objCanNotBuyRoot.SetActive(true);
                }
                if (objOwnedTips)
                {
                    objOwnedTips.SetActive(true);
                }
                if (lbCanNotBuyReason)
                {
                    lbCanNotBuyReason.cachedGameObject.SetActive(false);
                }
                if (objPackageLimitIcon)
                {
                    objPackageLimitIcon.SetActive(false);
                }
                return;
            }
            string strCancelReason = string.Empty;
            // CheckOffSell fills strCancelReason, which decides between the package-limit icon and
            // the reason label below.
            bool isOffSell = GamePropHelper.Instance.CheckOffSell(itemType, itemID, out strCancelReason);
            if (isOffSell)
            {
                if (objCanBuyRoot)
                {
                    objCanBuyRoot.SetActive(false);
                }
                if (objCanNotBuyRoot)
                {
                    objCanNotBuyRoot.SetActive(true);
                }
                if (objOwnedTips)
                {
                    objOwnedTips.SetActive(false);
                }
                if (lbCanNotBuyReason)
                {
                    lbCanNotBuyReason.cachedGameObject.SetActive(false);
                }
                if (objPackageLimitIcon)
                {
                    objPackageLimitIcon.SetActive(false);
                }

                string strTmp = xGameUtility.TSingleton<selneRo.DataManager.UIString.UIStringDataManager>.GetInstance().GetString(1005);
                // The match is done on the text itself, so the reason must equal UI string 1005
                // exactly for the icon to appear. The icon is used only when packageLimitUseIcon
                // is also set; otherwise the reason text is shown.
                if (strCancelReason.Equals(strTmp)&&packageLimitUseIcon)
                {
                    //package limit
                    if (objPackageLimitIcon)
                    {
                        objPackageLimitIcon.SetActive(true);
                    }
                }
                else
                {
                    if (lbCanNotBuyReason)
                    {
                        lbCanNotBuyReason.cachedGameObject.SetActive(true);
                        lbCanNotBuyReason.text = strCancelReason;
                    }
                }
                return;
            }

            if (needCheckUseHero)
            {
                bool canNotBuyForNeedBuyHero = CheckNeedBuyHero(itemType, itemID);
                if (canNotBuyForNeedBuyHero)
                {
                    if (objCanBuyRoot)
                    {
                        objCanBuyRoot.SetActive(false);
                    }
                    if (objCanNotBuyRoot)
                    {
                        objCanNotBuyRoot.SetActive(true);
                    }
                    if (objOwnedTips)
                    {
                        objOwnedTips.SetActive(false);
                    }
                    if (lbCanNotBuyReason)
                    {
                        lbCanNotBuyReason.cachedGameObject.SetActive(false);
                    }
                    if (objPackageLimitIcon)
                    {
                        objPackageLimitIcon.SetActive(false);
                    }

                    // The reason label hidden just above is shown again and given the NeedBuyHero
                    // text.
                    if (lbCanNotBuyReason)
                    {
                        lbCanNotBuyReason.cachedGameObject.SetActive(true);
                        lbCanNotBuyReason.text = CanNotBuyReason.NeedBuyHero;
                    }
                    return;
                }
            }

            if (checkIsTimeLimitItem)
            {
                bool timeItemisOffSell = xGameUtility.TSingleton<TimeLimitItemMgr>.GetInstance().IsItemTimeLimit(itemType, itemID);
                // Both roots are hidden here, so the tile shows neither a price nor a reason.
                if (timeItemisOffSell)
                {
                    if (objCanBuyRoot)
                    {
                        objCanBuyRoot.SetActive(false);
                    }
                    if (objCanNotBuyRoot)
                    {
                        objCanNotBuyRoot.SetActive(false);
                    }
                    return;
                }
            }

            // Reached only when none of the blocking checks applied.
            ShowPrice(itemType, itemID);
        }
     
        /// <summary>
        /// Item types that IsOverlappedItem reports never count as owned. For other types,
        /// ownership means TimeLimitItemMgr reports the item as permanent.
        /// </summary>
        private bool CheckShowOwned(StoreItem.BelongingType itemType, int itemID)
        {
            bool isOverlapped = GamePropHelper.Instance.IsOverlappedItem(itemType);
            if (!isOverlapped)
            {
                bool isPermanent = xGameUtility.TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(itemType, itemID);
                return isPermanent;
            }
            return false;
        }
        /// <summary>
        /// For skins, missing skin data or SkinType 1 never blocks; otherwise it blocks when the
        /// skin's hero is not owned. For equipment, a null hero list never blocks, and it blocks
        /// only when no listed hero is owned; for example, with heroes 101 and 102 and only 102
        /// owned, it returns false. An empty list returns true. Other types never block.
        /// </summary>
        private bool CheckNeedBuyHero(StoreItem.BelongingType itemType, int itemID)
        {
            if (itemType == StoreItem.BelongingType.BT_HEROSKIN)
            {
                HeroSkinsData data = xGameUtility.TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(itemID);
                if (data == null)
                {
                    return false;
                }
                if (data.SkinType == 1)
                {
                    return false;
                }
                int heroID = data.HeroID;
                bool isItemOwned = xGameUtility.TSingleton<UserItemOwnStateMgr>.GetInstance().GetItemOwnState(StoreItem.BelongingType.BT_HERO, heroID);
                return (!isItemOwned);
            }
            else if ( itemType == StoreItem.BelongingType.BT_EQUIP)
            {
                List<int> heroid =  WeaponHelper.GetWeaponCanUseHeroList(itemID);
                if (heroid == null)
                {
                    return false;
                }
                for (int i = 0; i < heroid.Count; ++i)
                {
                    bool isItemOwned = xGameUtility.TSingleton<UserItemOwnStateMgr>.GetInstance().GetItemOwnState(StoreItem.BelongingType.BT_HERO, heroid[i]);
                    if (isItemOwned)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        private void ShowPrice(StoreItem.BelongingType itemType,int itemID)
        {
            StoreItem curStoreItem = xGameUtility.TSingleton<GameStoreDataManager>.GetInstance().GetStoreItemByTmplID(itemType, itemID);
            // An item missing from the store data hides both roots, leaving the area empty.
            if (curStoreItem == null)
            {
                if (objCanBuyRoot)
                {
                    objCanBuyRoot.SetActive(false);
                }
                if (objCanNotBuyRoot)
                {
                    objCanNotBuyRoot.SetActive(false);
                }
                return;
            }

            if (objCanBuyRoot)
            {
                objCanBuyRoot.SetActive(true);
            }
            if (objCanNotBuyRoot)
            {
                objCanNotBuyRoot.SetActive(false);
            }

            // Both Price_1 and Price_2 must be positive for the two-price layout; otherwise the
            // single-price layout is used.
            if (curStoreItem.Price_1 > 0 && curStoreItem.Price_2 > 0)
            {
                objOnePriceRoot.SetActive(false);
                if (objTwoPriceRoot != null)
                {
                    objTwoPriceRoot.SetActive(true);
                }
                // Each label takes whichever slot has its currency, checking slot 1 first. For
                // example, slot 1 GAME_GOLD and slot 2 DIAMOND gives the diamond label
                // GetDiscountPrice_2 and the gold label GetDiscountPrice_1. A currency in neither
                // slot shows "0".
                if (curStoreItem.ItemPriceType_1 == USERDATETYPE.DIAMOND)
                {
                    lbTwoPrice_DiamondNum.text = curStoreItem.GetDiscountPrice_1().ToString();
                }
                else if (curStoreItem.ItemPriceType_2 == USERDATETYPE.DIAMOND)
                {
                    lbTwoPrice_DiamondNum.text = curStoreItem.GetDiscountPrice_2().ToString();
                }
                else
                {
                    lbTwoPrice_DiamondNum.text = "0";
                }
                if (curStoreItem.ItemPriceType_1 == USERDATETYPE.GAME_GOLD)
                {
                    lbTwoPrice_GoldNum.text = curStoreItem.GetDiscountPrice_1().ToString();
                }
                else if (curStoreItem.ItemPriceType_2 == USERDATETYPE.GAME_GOLD)
                {
                    lbTwoPrice_GoldNum.text = curStoreItem.GetDiscountPrice_2().ToString();
                }
                else
                {
                    lbTwoPrice_GoldNum.text = "0";
                }
            }
            else
            {
                objOnePriceRoot.SetActive(true);
                if (objTwoPriceRoot != null)
                {
                    objTwoPriceRoot.SetActive(false);
                }
                // The first positive price among slots 1, 2 and 3 is shown in that order. Slot 3
                // shows Price_3 as stored, without a discount call. If all are zero, the icon and
                // number keep their previous values.
                if (curStoreItem.Price_1 > 0)
                {
                    StoreItem_UI.SetPriceTypeIcon(sprOnePrice_PriceIcon, curStoreItem.ItemPriceType_1);
                    lbOnePrice_PriceNum.text = curStoreItem.GetDiscountPrice_1().ToString();
                }
                else if (curStoreItem.Price_2 > 0)
                {
                    StoreItem_UI.SetPriceTypeIcon(sprOnePrice_PriceIcon, curStoreItem.ItemPriceType_2);
                    lbOnePrice_PriceNum.text = curStoreItem.GetDiscountPrice_2().ToString();
                }
                else if (curStoreItem.Price_3 > 0)
                {
                    StoreItem_UI.SetPriceTypeIcon(sprOnePrice_PriceIcon, curStoreItem.ItemPriceType_3);
                    lbOnePrice_PriceNum.text = curStoreItem.Price_3.ToString();
                }
            }
        }
    }
}
