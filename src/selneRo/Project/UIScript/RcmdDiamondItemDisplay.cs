/*
 * Shows a sub-panel that recommends one diamond-priced battle item whenever the UILogic event
 * UpdateRecommendDiamondEquipment arrives, and lets the player buy it or close it. Awake copies
 * widget references from an optional data component, hides the panel, wires the OK and Cancel
 * buttons and subscribes to the event; OnDestroy unsubscribes. A positive RcmdItemID fills in the
 * icon, frame and price from BattlePropManager and the level's shop list, while an ID of zero or
 * less hides the panel. Every hide path clears LevelInfoManager's CurrentIsRecommendingDiamondItem
 * flag, and so does OnDestroy.
 */
using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;
using xGameEngine.Audio;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.RecommendEquipController;

namespace selneRo.Project.UIScript
{
    public class RcmdDiamondItemDisplay : MonoBehaviour
    {
        public GameObject objSubPanel = null;   // 钻石道具推荐子界面
        public UISprite sprItemIcon = null;     // 金币买道具图标
        public UISprite sprFrameIcon = null;    // 金币买道具的FrameIcon
        public GameObject objOnePriceRoot = null;   // 一个价格的Root
        public UILabel lbPrice = null;          // 一个价格的Value
        public GameObject objTwoPriceRoot = null;   // 两个价格的Root
        public UILabel lbFirstPrice = null;         // 第一种价格的Value
        public UISprite sprSecondPriceIcon = null;  // 第二种价格的图标
        public UILabel lbSecondPrice = null;        // 第二种价格的Value
        public GameObject objButtonOK = null;   // 确定按钮
        public GameObject objButtonCancel = null; // 取消按钮

        #region 内部存储信息
        /// <summary>
        /// ID of the item shown most recently. OK only sends a purchase while this is positive, and
        /// hiding the panel does not reset it.
        /// </summary>
        int mCurShowItemID = 0;
        #endregion

        void Awake()
        {
            // Optional data component. When present, its values replace the inspector references
            // before the buttons are wired.
            XDataRcmdDiamondItemDisplay data = GetComponent<XDataRcmdDiamondItemDisplay>();
            if (data != null)
            {
                this.enabled = data.enabled;
                objSubPanel = data.objSubPanel;
                sprItemIcon = data.sprItemIcon;
                sprFrameIcon = data.sprFrameIcon;
                objOnePriceRoot = data.objOnePriceRoot;
                lbPrice = data.lbPrice;
                objTwoPriceRoot = data.objTwoPriceRoot;
                lbFirstPrice = data.lbFirstPrice;
                sprSecondPriceIcon = data.sprSecondPriceIcon;
                lbSecondPrice = data.lbSecondPrice;
                objButtonOK = data.objButtonOK;
                objButtonCancel = data.objButtonCancel;
            }

            // InitComponent uses the references copied above, so it must run after the copy.
            InitComponent();
            InitEvent();
        }

        // Use this for initialization
        void Start()
        {
        }

        #region 初始化相关

        void InitComponent()
        {
            if (objSubPanel) objSubPanel.SetActive(false);

            // 注册消息
            if (objButtonOK)
                UIEventListener.Get(objButtonOK).onClick = OnClickOK;
            if (objButtonCancel)
                UIEventListener.Get(objButtonCancel).onClick = OnClickCancel;
        }

        void InitEvent()
        {
            // 注册UILogic事件
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UpdateRecommendDiamondEquipment,
                OnRcmdDiamondEquipment);
        }

        void RemoveEvent()
        {
            UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UpdateRecommendDiamondEquipment,
                OnRcmdDiamondEquipment);
        }

        #endregion

        #region 处理代码

        void OnRcmdDiamondEquipment(object param)
        {
            DiamondRcmdArg arg;
            try
            {
                // A param of any other type throws here. The exception is printed and the event is
                // ignored.
                arg = (DiamondRcmdArg)param;
            }
            catch (System.Exception exe)
            {
                MonoBehaviour.print(exe);
                return;
            }

            // An ID of zero or less is the signal to close the panel.
            if (arg.RcmdItemID > 0)
            {
                ShowSubPanel();
                ShowRcmdItemInfo(arg);
                // 播放更新声
                AudioController.GetInstance().PlayAudio(3810);
            }
            else
            {
                HideSubPanel();
            }
        }

        void ShowSubPanel()
        {
            if (objSubPanel) objSubPanel.SetActive(true);
        }

        void HideSubPanel()
        {
            if (objSubPanel) objSubPanel.SetActive(false);
            // The flag is cleared on every path that hides the panel, including OK and Cancel.
            LevelInfoManager.GetInstance().CurrentIsRecommendingDiamondItem = false;
        }

        void ShowRcmdItemInfo(DiamondRcmdArg rcmdArg)
        {
            // Stored first so that OnClickOK can later buy the item shown.
            mCurShowItemID = rcmdArg.RcmdItemID;
            // The item settings supply the main icon. The shop entry with the same ID supplies the
            // frame icon.
            BattleProp setting = BattlePropManager.GetInstance().GetData(mCurShowItemID);
            if (null == setting)
            {
                Debug.LogError(UIHelper.getString(249));
                return;
            }

            ShopItemData shopData = LevelInfoManager.GetInstance().
                CurrentShopList.Find(
                (ShopItemData data) =>
                {
                    return data.ID == mCurShowItemID;
                });

            if (null == shopData)
            {
                Debug.LogError("Can not get ShopItemData");
                return;
            }

            if (null != sprItemIcon)
            {
                sprItemIcon.spriteName = setting.Icon;
            }
            if (null != shopData && null != sprFrameIcon)
            {
                // A null or empty FrameIcon hides the frame sprite rather than leaving the
                // previous one visible.
                if (string.IsNullOrEmpty(shopData.FrameIcon))
                {
                    sprFrameIcon.enabled = false;
                }
                else
                {
                    sprFrameIcon.enabled = true;
                    sprFrameIcon.spriteName = shopData.FrameIcon;
                }
            }

            // Both the one-price and the two-price widgets are passed in. ShowPrice receives them
            // along with the event's PriceArg.
            BattleItemPriceDisplay.DispArg dispArg = new BattleItemPriceDisplay.DispArg
            {
                objOnePriceNode = objOnePriceRoot,
                lbItemPrice = lbPrice,

                objTwoPriceNode = objTwoPriceRoot,
                lbFirstPrice = lbFirstPrice,
                sprSecondPriceIcon = sprSecondPriceIcon,
                lbSecondPrice = lbSecondPrice
            };

            BattleItemPriceDisplay.ShowPrice(dispArg, rcmdArg.PriceArg, PriceIconDefine.IconType.Shine);
        }

        #endregion

        #region 事件

        void OnClickOK(GameObject go)
        {
            // A purchase needs a shown item and an active hero. The panel closes whether or not a
            // purchase is made.
            if (mCurShowItemID > 0 && null != BvEventProcess.Instance.CurActiveHero)
            {
                // 购买道具
                UIEventManager.Instance.RaiseEvent(
                    UIEventDefine.NormalEvent.BattleShop_RequestBuyItem, mCurShowItemID);

                // 给机器人模拟购买事件(Temp)
                if (BvEventProcess.Instance.CurActiveHero.InstanceID
                    != BvEventProcess.Instance.CurActiveHero.OwnerID)
                {
                    CombatStrategy.GetInstance().EventProcesser.RequestBuyBattleShopItem(
                        DynamicCharactorMgr.GetInstance().FindCharactor(BvEventProcess.Instance.CurActiveHero.OwnerID), mCurShowItemID);
                }
                else
                {
                    CombatStrategy.GetInstance().EventProcesser.RequestBuyBattleShopItem(
                        BvEventProcess.Instance.CurActiveHero, mCurShowItemID);
                }
            }
            // 关闭界面
            HideSubPanel();
        }

        void OnClickCancel(GameObject go)
        {
            HideSubPanel();
        }

        #endregion

        void OnDestroy()
        {
            // Unsubscribes so the manager stops calling this destroyed component. The flag is also
            // cleared in case the panel was open.
            RemoveEvent();
            LevelInfoManager.GetInstance().CurrentIsRecommendingDiamondItem = false;
        }
    }
}
