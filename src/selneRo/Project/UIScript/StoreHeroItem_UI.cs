/*
 * Drives one hero card in the store. Awake copies widget references from an XDataStoreHeroItem_UI
 * when present, runs the base Awake and binds the buy button to the store's buy panel.
 * UpdateItemInfo treats the item's ItemID as a hero ID. It fills the name, the half-body picture,
 * the rare-level and star-level textures, and picks either the normal or the special layout.
 * UpdateOwnState grays or colors the picture by permanent ownership and sends the price to one of
 * two price displays. It uses the same special-hero test as UpdateItemInfo, so the display that
 * gets the price belongs to the layout that is shown.
 */
using UnityEngine;
using selneRo.DataManager.HeroSkins;
using selneRo.GameLogic.Others.TalentSystem;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.Effect;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using selneRo.GameLogic.GameHallLogic;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using xGameEngine.Audio;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class StoreHeroItem_UI : StoreItem_UI
    {
        public UILabel lbHeroName;

        public UITexture texHeroHalfBody;

        /// <summary>
        /// Touched only for items of rare level 5: hidden when the hero is permanently owned, shown
        /// otherwise.
        /// </summary>
        public GameObject objBlueMask;

        public GameObject objBuyButton;

        public GameObject objOwnedMark;

        public UITexture texHeroRareLevel;

        public UITexture texHeroStarLevel;

        public GameObject objNormalHeroRoot;

        public StoreItemPriceDisplay priceDisplay;

        public GameObject objSpecialHeroRoot;

        /// <summary>
        /// Gets the price instead of priceDisplay when the hero counts as a special hero; the other
        /// display is then left unchanged.
        /// </summary>
        public StoreItemPriceDisplay specialPriceDisplay;

        protected override void Awake()
        {
            // The XData references overwrite the inspector values, including the inherited tag and
            // move-in animation fields, before the base Awake runs.
            XDataStoreHeroItem_UI xData = this.GetComponent<XDataStoreHeroItem_UI>();
            if (xData != null)
            {
                this.enabled = xData.enabled;
                this.lbHeroName = xData.lbHeroName;
                this.texHeroHalfBody = xData.texHeroHalfBody;
                this.objBlueMask = xData.objBlueMask;
                this.objBuyButton = xData.objBuyButton;
                this.objOwnedMark = xData.objOwnedMark;
                this.objDiscountTag = xData.objDiscountTag;
                this.objNewTag = xData.objNewTag;
                this.objTimeTag = xData.objTimeTag;
                this.moveInAnim = xData.moveInAnim;
                this.texHeroRareLevel = xData.texHeroRareLevel;
                this.texHeroStarLevel = xData.texHeroStarLevel;
                this.objNormalHeroRoot = xData.objNormalHeroRoot;
                // GetComponent is called on both price display objects, so both must be assigned
                // whenever the XData component exists.
                this.priceDisplay = xData.priceDisplay.gameObject.GetComponent<StoreItemPriceDisplay>();
                this.objSpecialHeroRoot = xData.objSpecialHeroRoot;
                this.specialPriceDisplay = xData.specialPriceDisplay.gameObject.GetComponent<StoreItemPriceDisplay>();
            }

            base.Awake();

            // With no buy button reference no handler is bound, and assigning onClick replaces any
            // earlier handler.
            if ((bool)objBuyButton)
            {
                global::UIEventListener.Get(objBuyButton).onClick = this.OnClickBuy;
            }
        }

        public override string GetItemType()
        {
            return "StoreHeroItem";
        }

        /// <summary>
        /// Plays the default skin's select voice, stopping any sound already playing, then opens
        /// the avatar panel for this hero.
        /// </summary>
        private void OnClick()
        {
            if (CurStoreItem == null)
            {
                return;
            }
            int itemID = CurStoreItem.ItemID;

            // The ItemID is mapped to the hero's default skin ID and then to that skin's data. If
            // there is no skin data no voice plays, but the avatar panel still opens.
            int defaultSkinID = TSingleton<HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(itemID);
            HeroSkinsData _heroSkinData = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(defaultSkinID);
            if (_heroSkinData != null)
            {
                TSingleton<AudioController>.GetInstance().StopAudioSound();
                TSingleton<AudioController>.GetInstance().PlayAudio(_heroSkinData.SelectVoice);
            }

            //界面显示
            PlayerUIManager.UIManager.Instance.GetPanel<StoreAvatarPanel>(UIDefine.StoreAvatarPrb).Show(itemID);
        }

        private void OnClickBuy(GameObject go)
        {
            //进行此英雄的购买界面显示
            if (CurStoreItem != null)
            {
                // Does nothing while no item is bound.
                StorePanel.CallBuyItemPanel(CurStoreItem.Beloning, CurStoreItem.ItemID, CurStoreItem.ID);
            }
        }

        public override void UpdateItemInfo(object data)
        {
            base.UpdateItemInfo(data);
            if (CurStoreItem == null)
            {
                return;
            }

            // If the hero has no character data the card keeps its previous name and picture and
            // only logs an error.
            int heroID = CurStoreItem.ItemID;
            // The store item's ItemID is used directly as the key for the hero's character data.
            DynamicCharactorData dynamicData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(heroID);
            if (dynamicData == null)
            {
                Debug.LogError("StorePanel: Can not find HeroID : " + heroID);
                return;
            }

            if (lbHeroName != null)
            {
                lbHeroName.text = dynamicData.Name;
            }

            // 更新英雄的半身像
            HeroPictureManager.Instance.GetHeroSkinStore_HeroID(dynamicData.RoleID, delegate(Texture2D tex)
            {
                // The field is checked inside the callback, when the texture is delivered, rather
                // than before the request. The request itself is keyed by the data's RoleID, not
                // by the ItemID.
                if (texHeroHalfBody != null)
                {
                    texHeroHalfBody.mainTexture = tex;
                }
            });

            if (texHeroRareLevel)
            {
                // The rarity comes from the store item's RareLevel, not from the character data.
                texHeroRareLevel.mainTexture = TextureResMgr.Instance.GetStoreRareLevelTex(RareLevelTextureType.Hero, CurStoreItem.RareLevel);
            }

            // The star level is looked up by hero ID even when there is no star texture widget to
            // show it.
            int heroStarLevel = TSingleton<TalentSystem>.GetInstance().GetHeroStarLevel(heroID);
            if (texHeroStarLevel)
            {
                texHeroStarLevel.mainTexture = TextureResMgr.Instance.GetStoreHeroStarTex(heroStarLevel);
            }

            // Exactly one of the normal and special roots is shown, using the same test
            // UpdateOwnState uses to pick a price display.
            bool isSpecialHero = TSingleton<StoreLogic>.GetInstance().storeHeroPage.storeSpecialHero.IsSpecialHero(heroID);
            // Each root is set only if it exists, so a card missing one layout still shows or
            // hides the other correctly.
            if (objNormalHeroRoot)
            {
                objNormalHeroRoot.SetActive(!isSpecialHero);
            }

            if (objSpecialHeroRoot)
            {
                objSpecialHeroRoot.SetActive(isSpecialHero);
            }
        }

        protected override void UpdateOwnState()
        {
            if (CurStoreItem == null)
            {
                return;
            }

            int heroID = CurStoreItem.ItemID;
            // A hero counts as owned only when held permanently; an owned hero is drawn in color,
            // otherwise grayed.
            bool isOwned = TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(StoreItem.BelongingType.Hero, CurStoreItem.ItemID);
            if (isOwned)
            {
                if (texHeroHalfBody)
                {
                    // Gary false draws the picture in color; true grays it.
                    texHeroHalfBody.Gary = false;
                }

                // The blue mask is toggled only for rare level 5; other levels leave it as it is.
                if (CurStoreItem.RareLevel == 5 && objBlueMask)
                {
                    objBlueMask.SetActive(false);
                }
            }
            else
            {
                if (texHeroHalfBody)
                {
                    texHeroHalfBody.Gary = true;
                }

                if (CurStoreItem.RareLevel == 5 && objBlueMask)
                {
                    objBlueMask.SetActive(true);
                }
            }

            // This test matches the layout choice in UpdateItemInfo. For example, a special hero
            // shows objSpecialHeroRoot and prices through specialPriceDisplay, while priceDisplay
            // keeps whatever it showed before.
            bool isSpecialHero = TSingleton<StoreLogic>.GetInstance().storeHeroPage.storeSpecialHero.IsSpecialHero(heroID);
            if (isSpecialHero)
            {
                if (specialPriceDisplay)
                {
                    specialPriceDisplay.ShowPriceInfo(StoreItem.BelongingType.Hero, heroID);
                }
            }
            else
            {
                if (priceDisplay)
                {
                    priceDisplay.ShowPriceInfo(StoreItem.BelongingType.Hero, heroID);
                }
            }
        }
    }
}
