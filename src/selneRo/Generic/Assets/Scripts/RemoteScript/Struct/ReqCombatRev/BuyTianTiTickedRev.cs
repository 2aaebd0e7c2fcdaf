/*
 * Handles the server's reply to a ladder ticket purchase. Read takes a single int result code, and
 * Invoke turns a nonzero code into a user-visible message before always publishing the raw code to
 * the UI.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Error;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.ReqCombatRev
{
    class BuyTianTiTickedRev:IReceriver
    {
        int result;
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;

            }
            return true;
        }

        public void Invoke()
        {
            // Zero counts as success; any other code is looked up in ErrorManager, and a code with
            // no entry shows no message.
            if (result != 0)
            {
                ErrorData errData = null;
                xGameUtility.TSingleton<ErrorManager>.GetInstance().GetData(result, out errData);
                if (null != errData)
                {
                    xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
                }
            }
            // Raised for every result, including 0, so listeners judge success from the value
            // itself.
            xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyBuyTianTiTicketResult, result);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
