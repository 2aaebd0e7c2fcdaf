/*
 * Provides one entry in a hero-skin store list, plus a static holder for the currently selected
 * skin ID. UpdateItemInfo binds the entry to a skin, loads its picture asynchronously, and shows
 * its name and time limit. Setting CurHeroSkinId moves the ownership-state listener from the old
 * skin to the new one. HeroSkinSelection.SelectItem stores an ID and raises SelectHero_SelectSkin.
 * Every item hears it, but only the matching item highlights itself, centres, and requests the
 * skin if it is owned. Clicking an item opens a buy panel for the skin, or for its hero when the
 * skin type is 1.
 */
using UnityEngine;
using selneRo.DataManager.HeroSkins;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.UIDataManager;

namespace selneRo.Project.UIScript
{
    public class HeroSkinItem : TagedStoreItem
    {
        public UITexture heroSkinIcon;
        public UILabel heroSkinName;
        public NormalHighLight highLight;
        public UICenterOnClick centerOnClick;
        public StoreItemPriceDisplay priceDisplay;

        /// <summary>
        /// -1 means no skin is bound yet. The first set therefore removes a listener for -1 before
        /// adding one for the real ID.
        /// </summary>
        private int mCurHeroSkinId = -1;
        public int CurHeroSkinId
        {
            get{ return mCurHeroSkinId; }
            private set
            {
                // The old listener is removed before the new one is added, so the item listens for
                // one skin at a time. Setting the same ID again removes that listener and then
                // adds it back.
                int old = this.mCurHeroSkinId;
                this.mCurHeroSkinId = value;
                selneRo.GameLogic.Store.UserItemOwnStateMgr.GetInstance().RemoveItemOwnStateListner(StoreItem.BelongingType.HeroSkin, old, this._OnOwnStateChanged);
                selneRo.GameLogic.Store.UserItemOwnStateMgr.GetInstance().AddItemOwnStateListner(StoreItem.BelongingType.HeroSkin, CurHeroSkinId, this._OnOwnStateChanged);
            }
        }

        void Awake()
        {
            XDataHeroSkinItem dataHeroSkinItem = this.GetComponent<XDataHeroSkinItem>();
            if(dataHeroSkinItem != null)
            {
                this.enabled = dataHeroSkinItem.enabled;
                this.heroSkinIcon = dataHeroSkinItem.heroSkinIcon;
                this.heroSkinName = dataHeroSkinItem.heroSkinName;
                // The discount, new and time tags are fields inherited from TagedStoreItem.
                this.objDiscountTag = dataHeroSkinItem.objDiscountTag;
                this.objNewTag = dataHeroSkinItem.objNewTag;
                this.objTimeTag = dataHeroSkinItem.objTimeTag;
                if (dataHeroSkinItem.highLight != null)
                {
                    // Reuses a NormalHighLight on the referenced object and adds one only if none
                    // exists.
                    this.highLight = dataHeroSkinItem.highLight.gameObject.GetComponent<NormalHighLight>();
                    if (this.highLight == null)
                        this.highLight = dataHeroSkinItem.highLight.gameObject.AddComponent<NormalHighLight>();
                }
                this.priceDisplay = dataHeroSkinItem.priceDisplay.gameObject.GetComponent<StoreItemPriceDisplay>();
                this.centerOnClick = dataHeroSkinItem.centerOnClick;
            }

            UIHelper.CheckComponent(this.heroSkinIcon);
            UIHelper.CheckComponent(this.heroSkinName);
            UIHelper.CheckComponent(this.highLight);
            UIHelper.CheckComponent(this.centerOnClick);

            // Subscribes in Awake. OnDestroy balances this together with the ownership listener.
            this.InitEvent();
        }

        #region init and remove event

        void InitEvent()
        {
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.SelectHero_SelectSkin, OnSkinItemSelected);
        }

        void RemoveEvent()
        {
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.SelectHero_SelectSkin, OnSkinItemSelected);
        }

        #endregion

        void OnDestroy()
        {
            this.RemoveEvent();
            // Removes the ownership listener for the bound skin, which is still -1 if the item was
            // never bound.
            selneRo.GameLogic.Store.UserItemOwnStateMgr.GetInstance().RemoveItemOwnStateListner(StoreItem.BelongingType.HeroSkin, this.mCurHeroSkinId, this._OnOwnStateChanged);
        }

        #region interface

        public override string GetItemType()
        {
            return "StoreHeroSkinItem";
        }

        public override void UpdateItemInfo(object data)
        {
            // Data of any other type is logged, and the item is left unchanged.
            HeroSkinsData mSkinData = data as HeroSkinsData;
            if (mSkinData == null)
            {
                Debug.Log("UpdateItemInfo error ");
                return;
            }

            this.CurHeroSkinId = mSkinData.ID;
            // The texture arrives in a callback, so the icon is null-checked again when it runs.
            HeroPictureManager.Instance.GetHeroSkinLoadingBody(CurHeroSkinId, delegate(Texture2D t)
            {
                if (this.heroSkinIcon != null)
                {
                    this.heroSkinIcon.mainTexture = t;
                }
            });
            if (this.heroSkinName != null)
            {
                this.heroSkinName.text = mSkinData.Name;
            }

            // Time-limit display happens only when a TimeLimitItemDisplay sits on the same object.
            TimeLimitItemDisplay objTime = this.GetComponent<TimeLimitItemDisplay>();
            if (objTime)
            {
                objTime.ShowItemTime(StoreItem.BelongingType.HeroSkin, this.CurHeroSkinId);
            }
        }

        #endregion

        #region mouse event

        void OnClick()
        {
            if (this.centerOnClick)
            {
                // Forwards the click so UICenterOnClick centres the list on this item.
                // DontRequireReceiver avoids an error when nothing handles OnClick.
                this.centerOnClick.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
            }

            HeroSkinsData mSkinData = HeroSkinsDataManager.GetInstance().GetDataByID(CurHeroSkinId);
            if (null != mSkinData)
            {
                // Skin type 1 is sold through its hero, so the buy panel opens for HeroID. In both
                // branches a store entry ID of 0 is passed when no store entry is found.
                if (mSkinData.SkinType == 1)
                {
                    StoreItem mStoreData = GameStoreDataManager.GetInstance().GetStoreItemByTmplID(StoreItem.BelongingType.Hero, mSkinData.HeroID);
                    StorePanel.CallBuyItemPanel(StoreItem.BelongingType.Hero, mSkinData.HeroID, mStoreData == null ? 0 : mStoreData.ID);
                }
                else
                {
                    StoreItem mStoreData = GameStoreDataManager.GetInstance().GetStoreItemByTmplID(StoreItem.BelongingType.HeroSkin, CurHeroSkinId);
                    StorePanel.CallBuyItemPanel(StoreItem.BelongingType.HeroSkin, CurHeroSkinId, mStoreData == null ? 0 : mStoreData.ID);
                }
            }
        }
        #endregion

        static void ShowBuySkinPanel(StoreItem storeItem)
        {
            if (null == storeItem) return;
            StorePanel.CallBuyItemPanel(storeItem.Beloning, storeItem.ItemID, storeItem.ID);
        }

        #region event receiver

        void OnSkinItemSelected(object param)
        {
            int skinId = 0;
            try
            {
                // The unboxing cast throws when param is not a boxed int, for example a boxed long
                // or null. The catch logs it and ignores the event.
                skinId = (int)param;
            }
            catch(System.Exception e)
            {
                Debug.LogError(e);
                return;
            }
            
            // Items bound to other IDs do nothing here and do not clear their own highlight.
            if (skinId.Equals(this.CurHeroSkinId))
            {
                if(this.highLight)
                {
                    this.highLight.IsSelected = true;
                }
                
                // Sends OnCenter to this object, so the list can bring the selected entry to the
                // middle.
                this.gameObject.SendMessage("OnCenter",SendMessageOptions.DontRequireReceiver);

                RequestSelectSkin(this.CurHeroSkinId);
            }
        }

        /// <summary>
        /// A change in ownership, for example after a purchase, refreshes the price. It then
        /// requests this item's skin, whether or not it is the selected one.
        /// </summary>
        void _OnOwnStateChanged(bool cur,bool last)
        {
            this.UpdatePriceInfo();
            RequestSelectSkin(this.CurHeroSkinId);
        }

        void UpdatePriceInfo()
        {
            if (this.priceDisplay)
            {
                this.priceDisplay.ShowPriceInfo(StoreItem.BelongingType.HeroSkin, this.CurHeroSkinId);
            }
        }
        /// <summary>
        /// Skins the user does not own are never requested. In the Host combat model the ID goes
        /// straight into slot 0 of selectedheroListskin. In any other model a HeroSkinSelected UI
        /// event is raised instead.
        /// </summary>
        static void RequestSelectSkin(int skinID)
        {
            bool isOwn = selneRo.GameLogic.Store.UserItemOwnStateMgr.GetInstance().GetItemOwnState(StoreItem.BelongingType.HeroSkin, skinID);
            if(!isOwn)
            {
                return;
            }
            if(selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager.GetInstance().comBatModel != selneRo.Project.Assets.Scripts.DataManager.Combat.CombatModel.Host)
            {
                selneRo.GameLogic.UILogic.UILogicManager.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.EUILogicEvent__HeroSkinSelected, skinID);
            }
            else
            {
                selneRo.Project.Assets.Scripts.DataManager.UserData.GetInstance().selectedheroListskin[0] = skinID;
            }
        }

        #endregion
    }

    public class HeroSkinSelection
    {
        /// <summary>
        /// -1 means nothing is selected. Clear resets it without raising an event.
        /// </summary>
        private static int curSelectSkinID = -1;
        public static int CurSelectSkinID
        {
            get
            {
                return curSelectSkinID;
            }
        }
        public static void SelectItem(int skinId)
        {
            curSelectSkinID = skinId;
            // The ID is stored before the event is raised, so listeners that read CurSelectSkinID
            // see the new value.
            UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.SelectHero_SelectSkin, curSelectSkinID);
        }

        public static void Clear()
        {
            curSelectSkinID = -1;
        }
    }
}
