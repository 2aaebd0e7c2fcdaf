/*
 * Drives one entry in a drag-panel list of charge products. Awake copies its widget references
 * from a sibling XDataChargeItem_UI and wires both buy buttons to the same click handler.
 * UpdateItemInfo receives a DynamicChargeData from the list and stores it. It then lays out either
 * the diamond-pack view or the card view, along with the price label and the background colour. A
 * click reads the stored item: real-money items go to ThirdPtfMgr.Instance.Purchase as a
 * comma-joined string, and any other price type opens BuyMonthCardPanel with CurConfigId.
 */
using UnityEngine;
using selneRo.DataManager;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.UIScript
{
    public class ChargeItem_UI : DragPanelItem
    {
        public GameObject objContent1;
        public UISprite sprProductIcon;
        public GameObject objDiamondRoot1;
        public UILabel lbDiamond1;
        public GameObject objDiamondRoot2;
        public UILabel lbDiamond2_Num;
        public UILabel lbDiamond2_AddNum;
        public UILabel lbBuyLimit;
        public GameObject objRecommend;

        public GameObject objContent2;
        public UISprite sprCardIcon;
        public UILabel lbCardDesc;

        public GameObject objRmbBuyButton;
        public GameObject objGameMoneyBuyButton;
        public UISprite sprPriceIcon;
        public UILabel lbRmbPrice;
        public UILabel lbMoneyPrice;
        public UISprite sprBg;

        /// <summary>
        /// Zero until UpdateItemInfo has stored an item; after that, the static config ID of the
        /// shown product.
        /// </summary>
        public int CurConfigId
        {
            get
            {
                return mCurItemData == null ? 0 : mCurItemData.StaticData.ID;
            }
        }

        /// <summary>
        /// Child at "Content_1/Icon" whose children are the optional icon effects. It stays null if
        /// that path is missing, and all effect toggling is then skipped.
        /// </summary>
        private Transform mEffectRoot;

        /// <summary>
        /// Set only by UpdateItemInfo. The click handlers read it, so a buy click expects an update
        /// to have run first.
        /// </summary>
        private DynamicChargeData mCurItemData;

        void Awake()
        {
            // The inspector fields are overwritten only when the data component exists; otherwise
            // the serialized values stay.
            XDataChargeItem_UI dataChargeItem = GetComponent<XDataChargeItem_UI>();
            if (dataChargeItem != null)
            {
                this.enabled = dataChargeItem.enabled;
                objContent1 = dataChargeItem.objContent1;
                sprProductIcon = dataChargeItem.sprProductIcon;
                objDiamondRoot1 = dataChargeItem.objDiamondRoot1;
                lbDiamond1 = dataChargeItem.lbDiamond1;
                objDiamondRoot2 = dataChargeItem.objDiamondRoot2;
                lbDiamond2_Num = dataChargeItem.lbDiamond2_Num;
                lbDiamond2_AddNum = dataChargeItem.lbDiamond2_AddNum;
                lbBuyLimit = dataChargeItem.lbBuyLimit;
                objRecommend = dataChargeItem.objRecommend;
                objContent2 = dataChargeItem.objContent2;
                sprCardIcon = dataChargeItem.sprCardIcon;
                lbCardDesc = dataChargeItem.lbCardDesc;
                objRmbBuyButton = dataChargeItem.objRmbBuyButton;
                objGameMoneyBuyButton = dataChargeItem.objGameMoneyBuyButton;
                sprPriceIcon = dataChargeItem.sprPriceIcon;
                lbRmbPrice = dataChargeItem.lbRmbPrice;
                lbMoneyPrice = dataChargeItem.lbMoneyPrice;
                sprBg = dataChargeItem.sprBg;
            }
            
            Transform trans = transform;

            mEffectRoot = trans.Find("Content_1/Icon");

            // The listeners are attached after the copy above, so they bind to the copied buttons.
            // Assigning onClick replaces any earlier handler on that button.
            if (objRmbBuyButton)
            {
                UIEventListener.Get(objRmbBuyButton).onClick = OnClickBuy;
            }

            if (objGameMoneyBuyButton)
            {
                UIEventListener.Get(objGameMoneyBuyButton).onClick = OnClickBuy;
            }
        }

        void OnDestroy() { }

        // DragPanel Item.
        public override string GetItemType() { return "ChargeItem"; }
        /// <summary>
        /// Data of any other type returns early and leaves the stored item and the current display
        /// untouched.
        /// </summary>
        public override void UpdateItemInfo(object data)
        {
            DynamicChargeData realData = data as DynamicChargeData;
            if (realData == null)
            {
                return;
            }

            mCurItemData = realData;

            float price = 0.0f;

            // The price comes from the field that matches PriceType, and only the two in-game
            // currencies change the price icon. An unrecognised price type leaves price at 0.
            if (mCurItemData.StaticData.PriceType == ChargePriceType.CHARGE_PRICE_TYPE_RMB)
            {
                // RmbPrice is divided by 100, so 650 becomes 6.5 and 600 becomes 6.
                price = mCurItemData.StaticData.RmbPrice / 100.0f;
            }
            else if (mCurItemData.StaticData.PriceType == ChargePriceType.CHARGE_PRICE_TYPE_DIAMOND)
            {
                price = mCurItemData.StaticData.DiamondPrice;

                if (sprPriceIcon)
                {
                    sprPriceIcon.spriteName = StoreItem_UI.GetPriceTypeIcon(UserData.USERDATETYPE.DIAMOND);
                }
            }
            else if (mCurItemData.StaticData.PriceType == ChargePriceType.CHARGE_PRICE_TYPE_GOLD)
            {
                price = mCurItemData.StaticData.GoldPrice;

                if (sprPriceIcon)
                {
                    sprPriceIcon.spriteName = StoreItem_UI.GetPriceTypeIcon(UserData.USERDATETYPE.BIND_DIAMOND);
                }
            }

            // Exactly one buy button is shown: the real-money one for RMB, and the game-money one
            // for every other price type.
            if (objRmbBuyButton)
            {
                objRmbBuyButton.SetActive(mCurItemData.StaticData.PriceType == ChargePriceType.CHARGE_PRICE_TYPE_RMB);
            }

            if (objGameMoneyBuyButton)
            {
                objGameMoneyBuyButton.SetActive(mCurItemData.StaticData.PriceType != ChargePriceType.CHARGE_PRICE_TYPE_RMB);
            }

            // The label is chosen by the same RMB test as the buttons, so the text lands on the
            // visible button.
            UILabel lbPrice = mCurItemData.StaticData.PriceType == ChargePriceType.CHARGE_PRICE_TYPE_RMB
                ? lbRmbPrice
                : lbMoneyPrice;

            // Whole prices are printed through an int cast and others keep their decimals. For
            // example, 6.5 has fraction 0.5 and prints "6.5", while 6.0 has fraction 0 and prints
            // "6".
            if (price - Mathf.Floor(price) > 0)
            {
                if (lbPrice)
                {
                    lbPrice.text = price.ToString();
                }
            }
            else
            {
                if (lbPrice)
                {
                    lbPrice.text = ((int)(price)).ToString();
                }
            }

            // Diamond packs use the first content block, and every other charge type uses the card
            // block.
            if (mCurItemData.StaticData.chargeType == ChargeType.DIAMOND)
            {
                if (objContent1)
                {
                    objContent1.SetActive(true);
                }
                if (objContent2)
                {
                    objContent2.SetActive(false);
                }

                // 商品内容显示
                if (objRecommend)
                {
                    objRecommend.SetActive(mCurItemData.StaticData.Recommendation);
                }

                if (sprProductIcon)
                {
                    sprProductIcon.spriteName = mCurItemData.StaticData.Icon;
                }

                if (mEffectRoot)
                {
                    // Turns on only the child whose name equals EffectName and turns off the rest.
                    // If no name matches, no effect shows.
                    for (int i = 0; i < mEffectRoot.childCount; ++i)
                    {
                        Transform trans = mEffectRoot.GetChild(i);

                        trans.gameObject.SetActive(mCurItemData.StaticData.EffectName == trans.name);
                    }
                }

                // For limited items, the remaining buy count is placed between two strings fetched
                // by id through UIHelper.getString.
                if (mCurItemData.IsLimitedItem)
                {
                    if (lbBuyLimit)
                    {
                        lbBuyLimit.cachedGameObject.SetActive(true);
                        lbBuyLimit.text = string.Format("{0}{1}{2}", UIHelper.getString(435), mCurItemData.CurCanBuyTime, UIHelper.getString(436));
                    }
                }
                else
                {
                    if (lbBuyLimit)
                    {
                        lbBuyLimit.cachedGameObject.SetActive(false);
                    }
                }

                // With no bonus, a single amount is shown. With a bonus, the base and bonus are
                // shown separately; for example, NormalCredit 60 and RealAddCredit 6 show "60" and
                // "6" in the second root.
                if (mCurItemData.RealAddCredit <= 0)
                {
                    if (objDiamondRoot1)
                    {
                        objDiamondRoot1.SetActive(true);
                    }

                    if (objDiamondRoot2)
                    {
                        objDiamondRoot2.SetActive(false);
                    }

                    if (lbDiamond1)
                    {
                        lbDiamond1.text = mCurItemData.StaticData.NormalCredit.ToString();
                    }
                }
                else
                {
                    if (objDiamondRoot1)
                    {
                        objDiamondRoot1.SetActive(false);
                    }

                    if (objDiamondRoot2)
                    {
                        objDiamondRoot2.SetActive(true);
                    }

                    if (lbDiamond2_Num)
                    {
                        lbDiamond2_Num.text = mCurItemData.StaticData.NormalCredit.ToString();
                    }

                    if (lbDiamond2_AddNum)
                    {
                        lbDiamond2_AddNum.text = mCurItemData.RealAddCredit.ToString();
                    }
                }
            }
            else
            {
                if (objContent1)
                {
                    objContent1.SetActive(false);
                }

                if (objContent2)
                {
                    objContent2.SetActive(true);
                }

                if (sprCardIcon)
                {
                    sprCardIcon.spriteName = mCurItemData.StaticData.Icon;
                }

                // Cards hide every effect child, so effects left on by an earlier diamond-pack
                // update on this item do not remain.
                if (mEffectRoot)
                {
                    for (int i = 0; i < mEffectRoot.childCount; ++i)
                    {
                        Transform trans = mEffectRoot.GetChild(i);
                        trans.gameObject.SetActive(false);
                    }
                }

                if (lbCardDesc)
                {
                    lbCardDesc.text = mCurItemData.StaticData.Description;
                }
            }

            // 更新商品的背景颜色
            if (sprBg)
            {
                // BgColor is taken from the data as given; this item does not compute it.
                sprBg.color = mCurItemData.BgColor;
            }
        }

        /// <summary>
        /// Both buttons share this handler. The branch follows the stored item's PriceType, not
        /// which button was clicked.
        /// </summary>
        void OnClickBuy(GameObject go)
        {
            if (mCurItemData.StaticData.PriceType == ChargePriceType.CHARGE_PRICE_TYPE_RMB)
            {
                RequestBuyUsingRmb();
            }
            else
            {
                RequestBuyUsingGameMoney();
            }
        }

        void RequestBuyUsingRmb()
        {
            if (mCurItemData != null)
            {
                // Field order: config ID, RmbPrice as stored (before the division by 100),
                // ProductID, server id, character id, product name, character name, then the name
                // of the currently selected server.
                string packageString = string.Empty;
                packageString += mCurItemData.StaticData.ID;
                packageString += ",";
                packageString += mCurItemData.StaticData.RmbPrice;
                packageString += ",";
                packageString += mCurItemData.StaticData.ProductID;
                packageString += ",";
                packageString += xGameUtility.TSingleton<UserData>.GetInstance().serverId;
                packageString += ",";
                packageString += xGameUtility.TSingleton<UserData>.GetInstance().charId;
                packageString += ",";
                packageString += mCurItemData.StaticData.Name;
                packageString += ",";
                packageString += xGameUtility.TSingleton<UserData>.GetInstance().charName;
                packageString += ",";
                packageString += xGameUtility.TSingleton<selneRo.RemoteScript.DataMgr.RemoteDataMgr>.GetInstance()
                    .GetServerNameByIndex(
                        xGameUtility.TSingleton<selneRo.RemoteScript.DataMgr.RemoteDataMgr>.GetInstance()
                            .CurrentSelectServerIndex.Value);
                // Logs the full purchase string before it is handed to ThirdPtfMgr.
                Debug.Log("purchase:" + packageString);

                ThirdPtfMgr.Instance.Purchase(packageString);
            }
        }

        void RequestBuyUsingGameMoney()
        {
            // Opens the month-card purchase panel with this item's config ID, which is 0 if no
            // item was stored.
            PlayerUIManager.UIManager.Instance.GetPanel<BuyMonthCardPanel>(UIDefine.BuyMonthCardPrb).Show(CurConfigId);
        }
    }
}
