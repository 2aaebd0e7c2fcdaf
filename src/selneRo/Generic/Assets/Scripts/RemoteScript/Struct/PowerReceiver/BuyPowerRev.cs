/*
 * Applies the server's answer to a power purchase. Read takes a result code and, only when that
 * code is zero, the new power amount. Invoke must run after Read because it works only from the
 * fields Read filled. On success it counts the purchase, passes the amount to the power system and
 * raises the buy-result UI event. On failure it looks up the code and shows its text, either as a
 * jump-to-charge prompt or as a plain server message.
 */
using selneRo.GameLogic.Others.PowerSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerReceiver
{
    using System;

    internal class BuyPowerRev : IReceriver
    {
        private int result;
        private int buyPowerNum;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // The power amount follows the result only when the result is zero, so after a
                // failed purchase buyPowerNum keeps whatever value it already held.
                if(result == 0)
                    buyPowerNum = mRev.ReadInt();
            }
            catch (Exception exception)
            {
                // A read failure is reported through ConnectProtocoolHelper and returns false
                // instead of throwing.
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (result == 0)
            {
                // The purchase counter goes up before the power system sees the new amount.
                ++TSingleton<UserData>.GetInstance().BuyPowerTime;
                TSingleton<selneRo.GameLogic.Others.PowerSystem.PowerSystem>.GetInstance().OnServerNotifyUpdateUserPower(buyPowerNum);
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyBuyPowerResult, result);
			}
			else
			{
				// 错误码
				ErrorData var_errData;
				TSingleton<ErrorManager>.GetInstance().GetData(result, out var_errData);
				// A code with no ErrorData entry raises no UI event at all.
				if (var_errData != null)
				{
					// Only the charge system's quick-jump code opens the charge prompt; every
					// other known code is shown as an ordinary server message.
					if (result == TSingleton<selneRo.GameLogic.Others.ChargeSystem.ChargeSystem>.GetInstance().QuickJumpChargeErrorID)	// 快速跳转充值
					{
						TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(
						selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyQuickJumpCharge, var_errData.ErrorDesc);
					}
					else
					{
						TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(
						selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyServerInfoMsg, var_errData.ErrorDesc);
					}
				}
			}
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
