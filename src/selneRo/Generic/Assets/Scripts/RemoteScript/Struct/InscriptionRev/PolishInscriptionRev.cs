/*
 * Handles the reply to polishing a gem. Unlike the other handlers, Read already changes game
 * state: on result 0 it stores a FixedGemParam in InscriptionSystem.FixedGemInfo before Invoke
 * runs. Invoke then reports the new instance and item IDs. On failure it shows the error text,
 * sending the charge error code to the quick-jump event instead, and raises the polish event with
 * 0.
 */
using System;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev
{
    #region 打磨宝石成功
    class PolishInscriptionRev : IReceriver
    {

        int result;

        int newInstanceID;
        int newItemID;
        /// <summary>
        /// Wire order after the result: instance ID (int), item ID (int), fixed item ID (int),
        /// fixed item count (short).
        /// </summary>
        FixedGemParam fixedGemParam;

        public PolishInscriptionRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    newInstanceID = mRev.ReadInt();
                    newItemID = mRev.ReadInt();
                    fixedGemParam = new FixedGemParam();
                    fixedGemParam.ItemID = mRev.ReadInt();
                    fixedGemParam.ItemCount = mRev.ReadShort();
                    // Stored during Read, so the value is already in place when Invoke calls
                    // OnServerNotifyPolishInscription. A failed result leaves the previous
                    // FixedGemInfo untouched.
                    TSingleton<InscriptionSystem>.GetInstance().FixedGemInfo = fixedGemParam;
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);

                return false;
            }

            return true;
        }

        public void Invoke()
        {
            if (result == 0)
            {
                TSingleton<InscriptionSystem>.GetInstance().OnServerNotifyPolishInscription(newInstanceID, newItemID);
            }
            else
            {
                ErrorData errData = null;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errData);

                if (errData != null)
                {
                    if (result == TSingleton<ChargeSystem>.GetInstance().QuickJumpChargeErrorID)
                    {
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyQuickJumpCharge, errData.ErrorDesc);
                    }
                    else
                    {
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
                    }

                    // Raised with 0 only when ErrorData was found for the code, unlike the fusion
                    // handler, which raises its event on every failure.
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyPolishInscriptionSuccess, (int)0);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
    #endregion
}
