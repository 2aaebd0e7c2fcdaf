/*
 * Represents one skin entry in the hero skin list. UpdateItemInfo receives a HeroSkinsData and
 * records its ID. It loads the skin picture asynchronously, showing a placeholder icon until the
 * picture arrives. It then sets the rarity texture from the owning hero's display info and
 * refreshes the price widget. The buy button looks up the matching store entry and opens the
 * purchase panel. The item also refreshes its price whenever the user obtains a new hero or skin;
 * it subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;
using selneRo.DataManager.HeroSkins;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.UIScript;
using xGameEngine;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class HeroSkinManageItem : TagedStoreItem
    {
        public UITexture heroSkinIcon;
        public StoreItemPriceDisplay priceDisplay;
        public GameObject objDefaultSkinIcon;


        public UITexture texRareLevel;

        private StoreItem mCurSkinStoreItem = null;
        private HeroSkinsData mCurSkinData;

        /// <summary>
        /// Setting the ID also re-fetches the HeroSkin store entry with that template ID, so the
        /// two stay in step.
        /// </summary>
        public int CurHeroSkinId
        {
            get { return mCurHeroSkinId; }
            private set
            {
                mCurHeroSkinId = value;
                mCurSkinStoreItem = TSingleton<GameStoreDataManager>.GetInstance()
                    .GetStoreItemByTmplID(StoreItem.BelongingType.HeroSkin, mCurHeroSkinId);
            }
        }

        /// <summary>
        /// Stays -1 until UpdateItemInfo assigns a skin.
        /// </summary>
        private int mCurHeroSkinId = -1;


        void Awake()
        {
            XDataHeroSkinManageItem dataRef = base.GetComponent<XDataHeroSkinManageItem>();
            if (dataRef != null)
            {
                base.enabled = dataRef.enabled;
                this.heroSkinIcon = dataRef.heroSkinIcon;
                // dataRef.priceDisplay must be assigned, because GetComponent is called on it
                // unconditionally.
                this.priceDisplay = dataRef.priceDisplay.GetComponent<StoreItemPriceDisplay>();
                this.objDefaultSkinIcon = dataRef.objDefaultSkinIcon;

                this.texRareLevel = dataRef.texRareLevel;
            }
            InitButtonEvent();
            InitEvent();
        }

        void InitButtonEvent()
        {
            Transform tfBoard = this.transform;
            // The buy button must exist at this path under the item.
            UIEventListener.Get(tfBoard.Find("PriceInfo/CanBuyRoot/BuyButton").gameObject).onClick = OnClickBuy;
        }


        void InitEvent()
        {
            // Paired with RemoveEvent in OnDestroy. Without the removal, the manager singleton's
            // event would keep a reference to this item.
            TSingleton<UserItemOwnStateMgr>.GetInstance().OnAddNewItem += _OnUserObtainNewItem;
        }


        void RemoveEvent()
        {
            TSingleton<UserItemOwnStateMgr>.GetInstance().OnAddNewItem -= _OnUserObtainNewItem;
        }

        void OnDestroy()
        {
            RemoveEvent();
        }

        public override string GetItemType()
        {
            return "HeroSkinManageItem";
        }

        public override void UpdateItemInfo(object data)
        {
            // Any argument that is not a HeroSkinsData, including null, is logged and leaves the
            // item unchanged.
            HeroSkinsData info = data as HeroSkinsData;
            if (info == null)
            {
                print("UpdateItemInfo error ");
                return;
            }

            CurHeroSkinId = info.ID;

            //当前选择皮肤
            SetCurSkinData(info);

            if (heroSkinIcon)
            {
                // The icon is cleared and the placeholder shown first, so the previous skin's
                // picture isn't left visible while the new one loads.
                heroSkinIcon.mainTexture = null;
            }

            if (objDefaultSkinIcon)
            {
                objDefaultSkinIcon.SetActive(true);
            }

            HeroPictureManager.Instance.GetHeroSkinPicture(CurHeroSkinId, (tex) =>
            {
                // A null texture keeps the placeholder visible.
                if (null == tex)
                {
                    return;
                }

                if (objDefaultSkinIcon)
                {
                    objDefaultSkinIcon.SetActive(false);
                }

                if (heroSkinIcon)
                {
                    heroSkinIcon.mainTexture = tex;
                }
            });

            HMHeroDisplayInfo heroDisplayInfo = HeroManagePageMgr.GetInstance().GetHeroDisplayInfo(info.HeroID);
	        // If the hero has no display info, the rarity texture keeps its earlier value.
	        if (null != heroDisplayInfo && texRareLevel)
	        {
		        texRareLevel.mainTexture = TextureResMgr.Instance.GetStoreRareLevelTex(RareLevelTextureType.HeroRare, heroDisplayInfo.rareLevel);
	        }

            UpdatePriceInfo();
        }

        private void SetCurSkinData(HeroSkinsData newSkinData)
        {
            if (null == newSkinData)
                return;

            mCurSkinData = newSkinData;
        }


        void OnClickBuy(GameObject go)
        {
            HeroSkinsData skinData = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(CurHeroSkinId);
            if (null == skinData)
            {
                return;
            }


            StoreItem itemData = null;
            // SkinType 1 is bought through the hero's own store entry, looked up by HeroID; every
            // other type is looked up as a HeroSkin by skin ID. For example, a type-1 skin of hero
            // 5 opens hero 5's store entry.
            if (skinData.SkinType == 1) //基础皮肤
            {
                itemData = TSingleton<GameStoreDataManager>.GetInstance()
                    .GetStoreItemByTmplID(StoreItem.BelongingType.Hero, skinData.HeroID);
            }
            else
            {
                itemData = TSingleton<GameStoreDataManager>.GetInstance()
                    .GetStoreItemByTmplID(StoreItem.BelongingType.HeroSkin, skinData.ID);
            }

            // With no store entry found, the click does nothing.
            if (itemData != null)
            {
                StorePanel.CallBuyItemPanel(itemData.Beloning, itemData.ItemID, itemData.ID);
            }
        }

        void _OnUserObtainNewItem(StoreItem.BelongingType itemType, int itemId)
        {
            // Any hero or skin gain triggers a refresh regardless of itemId; other item types are
            // ignored.
            if (itemType == StoreItem.BelongingType.HeroSkin || itemType == StoreItem.BelongingType.Hero)
            {
                UpdatePriceInfo();
                return;
            }
        }

        void UpdatePriceInfo()
        {
            if (priceDisplay)
            {
                // Always requests the HeroSkin price for this skin ID, including for type-1 skins
                // that are bought through the hero entry.
                priceDisplay.ShowPriceInfo(StoreItem.BelongingType.HeroSkin, CurHeroSkinId);
            }
        }



    }
}
