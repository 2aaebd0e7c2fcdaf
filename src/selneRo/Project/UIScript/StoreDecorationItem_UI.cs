/*
 * Drives one decoration card in the store. Awake copies widget references from an
 * XDataStoreDecorationItem_UI on the same object when there is one, runs the base Awake, binds the
 * buy button, and bundles the name label, head-frame texture and effect root into a
 * ShapeFrameDisplay parameter. UpdateItemInfo lets the base update run first and then has
 * ShapeFrameDisplay fill those widgets from the item's ItemID. Because the parameter holds the
 * widget references as they were when Awake ran, any later change to those fields does not reach
 * it.
 */
using UnityEngine;
using selneRo.DataManager.HeroSkins;
using selneRo.GameLogic.Others.TalentSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class StoreDecorationItem_UI : StoreItem_UI
    {
        public UILabel lbDecorationName;

        public UITexture texHeadFrame;

        public GameObject objEffectRoot;

        public StoreItemPriceDisplay priceDisplay;

        public GameObject objOwnedMark;

        /// <summary>
        /// Built once in Awake and reused by UpdateItemInfo for every item this card shows.
        /// </summary>
        private ShapeFrameDisplay.Param mShapeFrameParam;

        private BoxCollider mCollider;

        protected override void Awake()
        {
            // When the XData component exists, its references replace the inspector values,
            // including the inherited tag and move-in animation fields, and it also sets this
            // component's enabled state.
            XDataStoreDecorationItem_UI xData = this.GetComponent<XDataStoreDecorationItem_UI>();
            if (xData != null)
            {
                this.enabled = xData.enabled;
                this.lbDecorationName = xData.lbDecorationName;
                this.texHeadFrame = xData.texHeadFrame;
                this.objEffectRoot = xData.objEffectRoot;
                this.objOwnedMark = xData.objOwnedMark;
                this.objDiscountTag = xData.objDiscountTag;
                this.objNewTag = xData.objNewTag;
                this.objTimeTag = xData.objTimeTag;
                this.moveInAnim = xData.moveInAnim;
                // GetComponent is called on xData.priceDisplay's object, so that field must be
                // assigned whenever the XData component exists.
                this.priceDisplay = xData.priceDisplay.gameObject.GetComponent<StoreItemPriceDisplay>();
            }
                  
            // The base Awake runs only after the copy, so the inherited fields already hold the
            // XData references when it executes.
            base.Awake();

            // Wires the buy button under "Animation/BuyButton" only when that child exists; the
            // card itself opens nothing.
            mCollider = GetComponent<BoxCollider>();
            Transform transform = base.transform;
            Transform transform_buyBtn = transform.Find("Animation/BuyButton");
            if ((bool)transform_buyBtn)
            {
                // Assigning onClick replaces any handler already on that listener rather than
                // adding one.
                global::UIEventListener.Get(transform_buyBtn.gameObject).onClick = this.OnClickBuy;
            }

            //定义 显示品质特效
            mShapeFrameParam = new ShapeFrameDisplay.Param
            {
                lbDecorationName = lbDecorationName,
                texHeadFrame = texHeadFrame,
                objEffectRoot = objEffectRoot,
            };


        }

        public override string GetItemType()
        {
            // A fixed key for this card kind; the hero card returns StoreHeroItem instead.
            return "StoreDecorationItem";
        }

        private void OnClickBuy(GameObject go)
        {
            // A click while no item is bound does nothing; otherwise the buy panel gets the item's
            // Beloning, ItemID and ID.
            if (CurStoreItem != null)
            {
                StorePanel.CallBuyItemPanel(CurStoreItem.Beloning, CurStoreItem.ItemID, CurStoreItem.ID);
            }
        }

        public override void UpdateItemInfo(object data)
        {
            // CurStoreItem is read only after the base update has run.
            base.UpdateItemInfo(data);

            if (CurStoreItem == null)
            {
                return;
            }

            // The ItemID alone selects what ShapeFrameDisplay draws into the three widgets held in
            // mShapeFrameParam.
            ShapeFrameDisplay.ShowFrameInfo(mShapeFrameParam, CurStoreItem.ItemID);
        }

        /// <summary>
        /// Ownership display is left to the price display, which is always given the Decoration
        /// type and the item's ItemID.
        /// </summary>
        protected override void UpdateOwnState()
        {
            if (CurStoreItem == null)
            {
                return;
            }

            if (priceDisplay)
            {
                priceDisplay.ShowPriceInfo(StoreItem.BelongingType.Decoration, CurStoreItem.ItemID);
            }
        }
    }
}
