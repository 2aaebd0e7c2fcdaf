/*
 * Confirmation dialog for selling a battle shop item. Show fills in the item icon, frame and gold
 * sell price, stores the sale callback and unticks a checkbox. OK runs the callback, then sets the
 * shop manager's NeedCheckSellDiamondItem to the opposite of the checkbox, while Cancel only
 * hides. Hide drops the callback, and destroying the panel sets the flag back to true.
 */
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;
using selneRo.GameLogic.Store.BattleShop;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

namespace selneRo.Project.UIScript
{
    public class Shop_SellConfirmPanel : NGUIBasePanel
    {
        public GameObject objOKButton;
        public GameObject objCancelButton;

        public UISprite sprItemIcon;
        public UISprite sprFrameIcon;
        public UILabel lbSellPrice;

        public UIToggle checkMark;

        private UnityAction mOnClickOK;
        #region MonoBehaviour
        protected override void Awake()
        {
            XDataShop_SellConfirmPanel mono = this.GetComponent<XDataShop_SellConfirmPanel>();
            if(mono != null)
            {
                objOKButton = mono.objOKButton;
                objCancelButton = mono.objCancelButton;
                sprItemIcon = mono.sprItemIcon;
                sprFrameIcon = mono.sprFrameIcon;
                lbSellPrice = mono.lbSellPrice;
                checkMark = mono.checkMark;                
            }

            // References are copied before base.Awake, so the base setup already sees them.
            base.Awake();
        }

        protected override void Initialize()
        {
            base.Initialize();
            InitButtonEvent();
        }

        #region button event
        private void InitButtonEvent()
        {
            // Both buttons are optional; a missing one simply gets no handler.
            if (objOKButton)
            {
                UIEventListener.Get(objOKButton).onClick = OnClickOK;
            }
            if (objCancelButton)
            {
                UIEventListener.Get(objCancelButton).onClick = OnClickCancel;
            }
        }
        #endregion

        protected override void OnDestroy()
        {
            // Destroying the panel sets the flag back to true, so a value chosen through the
            // checkbox lasts only while this panel exists.
            TSingleton<BattleShopManager>.GetInstance().NeedCheckSellDiamondItem = true;
            base.OnDestroy();
        }
        #endregion

        #region Show/Hide
        public void Show(ShopItemData shopItemData, UnityAction onClickOK)
        {
            this.Show();
            ShowItemInfo(shopItemData);
            mOnClickOK = onClickOK;
            // Reset on each Show so the checkbox does not carry over between sales.
            checkMark.value = false;
        }

        public override bool Hide()
        {
            // Cleared so a stale sale callback cannot run on a later OK.
            mOnClickOK = null;
            return base.Hide();
        }

        private void ShowItemInfo(ShopItemData shopItemData)
        {
            // On a null item, or an ID with no battle prop, the icons and price keep whatever the
            // previous Show set.
            if (null == shopItemData)
            {
                return;
            }
            BattleProp prop = TSingleton<BattlePropManager>.GetInstance().GetData(shopItemData.ID);
            if (null == prop)
            {
                return;
            }
            if (sprItemIcon != null)
            {
                sprItemIcon.spriteName = prop.Icon;
            }
            if (null != shopItemData && sprFrameIcon != null)
            {
                if (string.IsNullOrEmpty(shopItemData.FrameIcon))
                {
                    // The frame sprite is hidden when the item defines no frame icon.
                    sprFrameIcon.enabled = false;
                }
                else
                {
                    sprFrameIcon.enabled = true;
                    sprFrameIcon.spriteName = shopItemData.FrameIcon;
                }
            }
            lbSellPrice.text = shopItemData.SellGoldPrice.ToString();
        }
        #endregion

        #region 各种回调
        private void OnClickOK(GameObject go)
        {
            if (null != mOnClickOK)
            {
                mOnClickOK();
            }
            // A ticked checkbox writes false and an unticked one writes true; the flag is written
            // only after the callback has run.
            TSingleton<BattleShopManager>.GetInstance().NeedCheckSellDiamondItem = !checkMark.value;
            this.Hide();
        }

        private void OnClickCancel(GameObject go)
        {
            this.Hide();
        }
        #endregion
    }
}
