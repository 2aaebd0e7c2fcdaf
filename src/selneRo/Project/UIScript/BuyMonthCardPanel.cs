/*
 * Shows a purchase panel for one charge item and sends a buy request priced in diamonds or gold.
 * Show looks up the item's data by config ID. Only when the lookup succeeds does it open the panel
 * and fill in the icon, description and price. Initialize wires the buy and close buttons and
 * subscribes to ChargeSystem's result event, which OnDestroy removes. Any charge result hides the
 * panel and then shows either a success string or the error for the returned code.
 */
using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.DataManager;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.Project.Assets.Scripts.Utility;
using static selneRo.Project.Assets.Scripts.DataManager.UserData;

namespace selneRo.Project.UIScript
{
    public class BuyMonthCardPanel : NGUIBasePanel
    {
        public UISprite sprMonthCardIcon;
        public UILabel lbMonthCardDesc;
        public UISprite sprPriceIcon;
        public UILabel lbMoneyPrice;

        int mCurCardConfigID;

        public int CurCardConfigID
        {
            get { return mCurCardConfigID; }
            private set { mCurCardConfigID = value; }
        }

        /// <summary>
        /// Filled by GetData in Show and read by the display methods and OnClickBuy, so those
        /// depend on a successful Show.
        /// </summary>
        ChargeItemData mCardData;

        protected override void Awake()
        {
            // Widget references are copied from the companion component before base.Awake runs.
            XDataBuyMonthCardPanel dataMonthCardPanel = this.GetComponent<XDataBuyMonthCardPanel>();
            if (dataMonthCardPanel != null)
            {
                this.enabled = dataMonthCardPanel.enabled;
                this.sprMonthCardIcon = dataMonthCardPanel.sprMonthCardIcon;
                this.lbMonthCardDesc = dataMonthCardPanel.lbMonthCardDesc;
                this.sprPriceIcon = dataMonthCardPanel.sprPriceIcon;
                this.lbMoneyPrice = dataMonthCardPanel.lbMoneyPrice;
            }
            base.Awake();
        }

        public void Show(int chargeItemConfigId)
        {
            this.CurCardConfigID = chargeItemConfigId;
            // On a failed lookup the method returns before base.Show, so the panel stays closed.
            // CurCardConfigID has already been updated by then.
            if (!ChargeDataManager.GetInstance().GetData(CurCardConfigID, out mCardData))
            {
                return;
            }

            base.Show();

            this.ShowMonthCardIcon();

            this.ShowMonthCardDesc();

            this.ShowMonthCardPrice();
        }

        public override bool Hide()
        {
            return base.Hide();
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.InitEvent();

            // The buttons are found by fixed child paths under the panel's cached transform.
            UIEventListener.Get(this._cachedTransform.Find("Animation/Content/Button").gameObject).onClick = this.OnClickBuy;
            UIEventListener.Get(this._cachedTransform.Find("Animation/Content/ReturnButton/ReturnButton").gameObject).onClick = this.OnClickClose;
        }

        void InitEvent ()
        {
            // The handler does not check which item a result belongs to. It hides the panel for
            // every result ChargeSystem reports.
            ChargeSystem.GetInstance().OnNotifyChargeResult += this.OnNotifyChargeResult;
        }

        void RemoveEvent ()
        {
            ChargeSystem.GetInstance().OnNotifyChargeResult -= this.OnNotifyChargeResult;
        }

        protected override void OnDestroy()
        {
            this.RemoveEvent();

            base.OnDestroy();
        }

        void ShowMonthCardIcon()
        {
            if (this.sprMonthCardIcon)
            {
                this.sprMonthCardIcon.spriteName = this.mCardData.Icon;
            }
        }

        void ShowMonthCardDesc()
        {
            if (this.lbMonthCardDesc)
            {
                this.lbMonthCardDesc.text = string.Format("{0}", this.mCardData.ShortDesc);
            }
        }

        void ShowMonthCardPrice()
        {
            // For any other price type the price stays 0, so the label shows "0" and the icon is
            // left unchanged.
            float mCardPrice = 0;
            if (this.mCardData.PriceType == ChargePriceType.EChargePriceType_DiamondAmount)
            {
                mCardPrice = this.mCardData.DiamondPrice;
                if (this.sprPriceIcon)
                {
                    this.sprPriceIcon.spriteName = StoreItem_UI.GetPriceTypeIcon(USERDATETYPE.DIAMOND);
                }
            }
            else if (this.mCardData.PriceType == ChargePriceType.EChargePriceType_GoldAmount)
            {
                mCardPrice = this.mCardData.GoldPrice;
                if (this.sprPriceIcon)
                {
                    this.sprPriceIcon.spriteName = StoreItem_UI.GetPriceTypeIcon(USERDATETYPE.GOLD);
                }
            }

            // Only prices with a fractional part get a decimal. For example, 30.0 shows "30" and
            // 12.5 shows "12.5". The ".0" format rounds to one place, so 9.75 shows "9.8", and it
            // has no leading digit, so 0.5 shows ".5".
            if (mCardPrice - Mathf.Floor(mCardPrice) > 0)
            {
                if (this.lbMoneyPrice)
                {
                    this.lbMoneyPrice.text = mCardPrice.ToString(".0");
                }
            }
            else
            {
                if (this.lbMoneyPrice)
                {
                    this.lbMoneyPrice.text = ((int)mCardPrice).ToString();
                }
            }
        }

        #region ButtonClick

        void OnClickBuy(GameObject go)
        {
            // Price types other than diamond and gold send no request.
            if (mCardData.PriceType == ChargePriceType.EChargePriceType_DiamondAmount)
            {
                ChargeSystem.GetInstance().RequestChargeByMoney(mCardData.ID, ChargePriceType.EChargePriceType_DiamondAmount);
            }
            else if (mCardData.PriceType == ChargePriceType.EChargePriceType_GoldAmount)
            {
                ChargeSystem.GetInstance().RequestChargeByMoney(mCardData.ID, ChargePriceType.EChargePriceType_GoldAmount);
            }
        }

        void OnClickClose(GameObject go)
        {
            this.Hide();
        }

        #endregion

        void OnNotifyChargeResult(int resultCode)
        {
            // The panel is hidden before any message appears, whatever the result.
            this.Hide();

            // A result code of 0 is treated as success and shows string 427. Any other code goes
            // to ShowErrorMessage.
            if (resultCode == 0)
            {
                UILogicManager.GetInstance().ShowUIMessage(UIHelper.getString(427));
            }
            else
            {
                UILogicManager.GetInstance().ShowErrorMessage(resultCode);
            }
        }
    }
}
