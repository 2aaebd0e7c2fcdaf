/*
 * Shows one hero skin in the store list. UpdateItemInfo takes a HeroSkinsData, sets the name,
 * loads the half-body picture asynchronously and refreshes the price. The item listens to the
 * static StoreSkinSelection notifier and highlights and centers itself when its skin id becomes
 * selected. It also listens to UserItemOwnStateMgr and refreshes its price when the player gains a
 * skin or a hero. Awake copies references from XDataStoreSkinItem and subscribes, and OnDestroy
 * unsubscribes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using selneRo.DataManager.HeroSkins;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class StoreSkinItem : TagedStoreItem
    {
        public UITexture heroSkinIcon;
        public UILabel heroSkinName;
        public UIItemHighLight highLight;
        public UICenterOnClick centerOnClick;
        public StoreItemPriceDisplay priceDisplay;

        private StoreItem mCurSkinStoreItem;
        private HeroSkinsData mCurSkinData;
        /// <summary>
        /// Stays -1 until UpdateItemInfo assigns a skin.
        /// </summary>
        private int mCurHeroSkinId = -1;

        public int CurHeroSkinId
        {
            get { return mCurHeroSkinId; }
            // Setting the id also looks up the skin's StoreItem by template id, so the id and the
            // StoreItem stay in step.
            private set
            {
                mCurHeroSkinId = value;
                mCurSkinStoreItem =
                    TSingleton<GameStoreDataManager>.GetInstance().GetStoreItemByTmplID(StoreItem.BelongingType.HeroSkin,
                        mCurHeroSkinId);
            }
        }

        void Awake()
        {
            XDataStoreSkinItem mData = GetComponent<XDataStoreSkinItem>();
            
            if (mData != null)
            {
                enabled = mData.enabled;
                heroSkinIcon = mData.heroSkinIcon;
                heroSkinName = mData.heroSkinName;
                // highLight and priceDisplay are read as components on the referenced objects
                // rather than taken directly.
                highLight = mData.highLight.gameObject.GetComponent<UIItemHighLight>();
                centerOnClick = mData.centerOnClick;
                priceDisplay = mData.priceDisplay.gameObject.GetComponent<StoreItemPriceDisplay>();
            }

            UIHelper.CheckComponent(heroSkinIcon);
            UIHelper.CheckComponent(heroSkinName);
            UIHelper.CheckComponent(highLight);
            UIHelper.CheckComponent(centerOnClick);

            InitEvent();
        }

        private void InitEvent()
        {
            StoreSkinSelection.AddSelectionListener(OnSkinItemSelected);
            // Both sources are shared beyond this item, so RemoveEvent in OnDestroy is needed to
            // stop calls into a destroyed item.
            TSingleton<UserItemOwnStateMgr>.GetInstance().OnAddNewItem += _OnUserObtainNewItem;
        }

        private void RemoveEvent()
        {
            StoreSkinSelection.RemoveSelectionListener(OnSkinItemSelected);
            TSingleton<UserItemOwnStateMgr>.GetInstance().OnAddNewItem -= _OnUserObtainNewItem;
       }

        void OnDestroy()
        {
            RemoveEvent();
        }

        public override string GetItemType()
        {
            return "StoreSkinItem";
        }

        public override void UpdateItemInfo(object data)
        {
            // Any data that is not a HeroSkinsData, null included, is logged and ignored, and the
            // previous skin stays displayed.
            HeroSkinsData mSkinData = data as HeroSkinsData;

            if (mSkinData == null)
            {
                MonoBehaviour.print("UpdateItemInfo error ");
                return;
            }

            // The id is set before the picture request and the price refresh, because both read
            // CurHeroSkinId.
            CurHeroSkinId = mSkinData.ID;
            SetCurSkinData(mSkinData);

            if (heroSkinName != null)
            {
                heroSkinName.text = mSkinData.Name;
            }

            if (heroSkinIcon)
            {
                // The old texture is cleared first so that a reused item does not show the
                // previous skin while the new picture loads.
                heroSkinIcon.mainTexture = null;
            }

            //武将半身像
            HeroPictureManager.Instance.GetHeroSkinHalfBody(CurHeroSkinId, delegate (Texture2D tex)
            {
                // The load finishes later, possibly after this object is gone, so the texture
                // reference is checked again.
                if (heroSkinIcon)
                {
                    heroSkinIcon.mainTexture = tex;
                }
            });

            UpdatePriceInfo();
        }

        private void SetCurSkinData(HeroSkinsData newSkinData)
        {
            if (newSkinData == null)
            {
                return;
            }

            mCurSkinData = newSkinData;
        }

        private void OnClick()
        {
            if (centerOnClick)
            {
                // NGUI delivers OnClick to this object, which relays it to the UICenterOnClick
                // component so that component handles the centering.
                centerOnClick.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
        }

        private void OnSkinItemSelected(int cur,int last)
        {
            int selectedskinId = cur;
            // Only the item whose skin matches the new selection reacts; the previous id in last
            // is not used.
            if (selectedskinId.Equals(CurHeroSkinId))
            {
                if (highLight)
                {
                    highLight.IsSelected = true;
                }
                gameObject.SendMessage("OnCenter", SendMessageOptions.DontRequireReceiver);
            }
        }

        private void _OnUserObtainNewItem(StoreItem.BelongingType itemType, int itemId)
        {
            //如果得到了武将皮肤或武将
            if (itemType == StoreItem.BelongingType.HeroSkin || itemType == StoreItem.BelongingType.Hero)
            {
                UpdatePriceInfo();
            }
        }

        private void UpdatePriceInfo()
        {
            if (priceDisplay)
            {
                // The price is always looked up as a HeroSkin using this item's skin id.
                priceDisplay.ShowPriceInfo(StoreItem.BelongingType.HeroSkin, CurHeroSkinId);
            }
        }
    }
}
