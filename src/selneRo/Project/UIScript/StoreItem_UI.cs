/*
 * Abstract base for store tiles in a drag panel. Awake subscribes to GameStoreStrategy's
 * buy-result callback and OnDestroy unsubscribes. A result with no error for this tile's StoreItem
 * ID, received while the tile is active in the hierarchy, calls UpdateOwnState, which subclasses
 * override. UpdateItemInfo stores the StoreItem, hides the discount, new and time tags, then shows
 * the one matching its SellsType. Static helpers map a currency type to a sprite name and apply it
 * with a per-currency scale.
 */
using UnityEngine;

using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using selneRo.DataManager.UIString;
using static selneRo.Project.Assets.Scripts.DataManager.UserData;
using selneRo.GameLogic.GameHallLogic;

namespace selneRo.Project.UIScript
{
    public abstract class StoreItem_UI : DragPanelItem
    {
        public GameObject objDiscountTag;
        public GameObject objNewTag;
        public GameObject objTimeTag;
        public Animation moveInAnim;

        private StoreItem _curStoreItem = null;
        /// <summary>
        /// Assigned only by UpdateItemInfo, and only when the data is a StoreItem.
        /// </summary>
        public StoreItem CurStoreItem { get { return _curStoreItem; } }

        /// <summary>
        /// Subclasses that override Awake must call base.Awake, or the tile never hears purchase
        /// results.
        /// </summary>
        protected virtual void Awake()
        {
            GameStoreStrategy.AddBuyGameStoreItemResultCallback(_OnNotifyBuyItemResult);
        }
        /// <summary>
        /// Removes the handler so a destroyed tile is no longer called by GameStoreStrategy.
        /// </summary>
        void OnDestroy()
        {
            GameStoreStrategy.RemvoeBuyGameStoreItemResultCallback(_OnNotifyBuyItemResult);
        }

        void _OnNotifyBuyItemResult(int id,ErrorData errorData,int iCount)
        {
            // Results for other store entries are ignored, and inactive tiles skip the refresh
            // entirely.
            if (false==gameObject.activeInHierarchy || _curStoreItem == null || id != _curStoreItem.ID)
            {
                return;
            }
            if (null == errorData)
            {
                UpdateOwnState();
            }
        }

        public override string GetItemType()
        {
            return string.Empty;
        }

        public override void UpdateItemInfo(object data)
        {
            // Data that is not a StoreItem is logged, and the previously stored item is kept.
            StoreItem item = data as StoreItem;
            if (null == item)
            {
                Debug.Log("UpdateItemInfo error ");
                return;
            }
            _curStoreItem = item;

            // All tags are hidden first so a reused tile does not keep tags from its previous
            // item.
            if(objDiscountTag != null)
            {
                objDiscountTag.SetActive(false);
            }
           
            if(objNewTag != null)
            {
                objNewTag.SetActive(false);
            }
           
            if(objTimeTag != null)
            {
                objTimeTag.SetActive(false);
            }
           

            // At most one tag is shown; sell types other than these three show none.
            if (item.SellsType == StoreItem.SellType.SALE_DISCOUNT)
            {
                if(objDiscountTag != null)
                {
                    objDiscountTag.SetActive(true);
                }
               
            }
            else if (item.SellsType == StoreItem.SellType.SALE_NEW)
            {
                if(objNewTag != null)
                {
                    objNewTag.SetActive(true);
                }
              
            }
            else if (item.SellsType == StoreItem.SellType.SALE_TIME)
            {
                if (objTimeTag!=null)
                {
                    objTimeTag.SetActive(true);
                }
            }
            // Gives subclasses a chance to refresh ownership display after every new item.
            UpdateOwnState();
        }

        protected virtual void UpdateOwnState()
        {
        }

        /// <summary>
        /// Types other than gold, diamond and GOD_COIN log UI string 349 and return an empty sprite
        /// name.
        /// </summary>
        public static string GetPriceTypeIcon(USERDATETYPE priceType)
        {
            if (priceType == USERDATETYPE.GAME_GOLD)
            {
                return "Icon_coin";
            }
            else if (priceType == USERDATETYPE.DIAMOND)
            {
                return "Icon_crystal";
            }
            else if (priceType == USERDATETYPE.GOD_COIN)
            {
                return "Icon_GodCoin";
            }
            Debug.LogError(UIHelper.getString(349));
            return string.Empty;
        }

        public static void SetPriceTypeIcon(UISprite spr,USERDATETYPE priceType)
        {
            if (null == spr)
            {
                return;
            }
            string icon = GetPriceTypeIcon(priceType);
            // The scale is set on every call, so a sprite that switches from GOD_COIN at 1.31 back
            // to gold or diamond returns to 1.
            if (priceType == USERDATETYPE.GAME_GOLD)
            {
                spr.cachedTransform.localScale = Vector3.one * 1f;
                spr.spriteName = icon;
            }
            else if (priceType == USERDATETYPE.DIAMOND)
            {
                spr.cachedTransform.localScale = Vector3.one * 1f;
                spr.spriteName = icon;
            }
            else if (priceType == USERDATETYPE.GOD_COIN)
            {
                spr.cachedTransform.localScale = Vector3.one * 1.31f;
                spr.spriteName = icon;
            }
            else
            {
                // Unknown types leave the sprite's name and scale unchanged; GetPriceTypeIcon has
                // already logged the same message once.
                Debug.LogError(UIHelper.getString(349));
            }
        }

    }
}
