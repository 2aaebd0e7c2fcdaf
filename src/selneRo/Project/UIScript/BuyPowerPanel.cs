/*
 * Shows the player's current stamina and the diamond price of the next purchase, and sends a
 * diamond purchase request when the buy button is clicked. Initialize wires both buttons and
 * subscribes to the stamina property and to the purchase result event. OnDestroy removes both
 * subscriptions, so the singletons no longer call back into a destroyed panel. The labels refresh
 * on Show and on each stamina change while the panel is visible.
 */
using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.PowerSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Stamina purchase screen, opened when a battle reward needs more stamina.
    /// </summary>
    public class BuyPowerPanel : NGUIBasePanel
    {
        UILabel lbPower;        //当前体力
        UILabel lbPrice;        //购买体力的钻石价格

        protected override void Initialize()
        {
            base.Initialize();
            lbPower = GetWidget<UILabel>("Content/Power");
            lbPrice = GetWidget<UILabel>("Content/Price");
            UIEventListener.Get(GetObj("Content/Button_Buy")).onClick = _OnClickBuy;
            UIEventListener.Get(GetObj("Content/ReturnButton")).onClick = _OnClickClose;
            // Subscribed here and removed in OnDestroy. The handler checks IsShow, so a change
            // while the panel is hidden leaves the labels alone.
            TSingleton<UserData>.GetInstance().AddUserPropertyListener(UserData.USERDATETYPE.PROPERTY_CHAR_POWER, _OnNotifyPowerChanged);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyBuyPowerResult, _OnNotifyBuyPowerResult);
        }

        protected override void OnDestroy()
        {
            TSingleton<UserData>.GetInstance().RemoveUserPropertyListener(UserData.USERDATETYPE.PROPERTY_CHAR_POWER, _OnNotifyPowerChanged);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyBuyPowerResult, _OnNotifyBuyPowerResult);
            // The listeners are removed before base.OnDestroy, so neither handler runs during
            // teardown.
            base.OnDestroy();
        }

        public override void Show()
        {
            base.Show();
            _ShowPower();
        }

        void _ShowPower()
        {
            lbPower.text = TSingleton<UserData>.GetInstance().charGodPower.ToString();
            // The price is computed from UserData's BuyPowerTime, so it is recalculated on each
            // refresh instead of being kept.
            lbPrice.text = TSingleton<PowerSystem>.GetInstance().BuyPowerCost(BuyPowerCostType.diamond, TSingleton<UserData>.GetInstance().BuyPowerTime).ToString();
        }

        void _OnClickBuy(GameObject go)
        {
            // Nothing is updated here. The labels change only when UserData reports the new
            // stamina through _OnNotifyPowerChanged.
            TSingleton<PowerSystem>.GetInstance().RequestBuyUserPower(BuyPowerCostType.diamond, 1);
        }

        void _OnClickClose(GameObject go)
        {
            Hide();
        }

        void _OnNotifyPowerChanged(int iCur, int iLast)
        {
            if (IsShow)
            {
                _ShowPower();
            }
        }

        /// <summary>
        /// Raised only for a bought stamina; a refused purchase shows its error message from BuyPowerRev.
        /// </summary>
        void _OnNotifyBuyPowerResult(object param)
        {
            TSingleton<UILogicManager>.GetInstance().ShowUIMessage(UIHelper.getString(427));
        }
    }
}
