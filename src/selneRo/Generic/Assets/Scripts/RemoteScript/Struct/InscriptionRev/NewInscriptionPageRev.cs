/*
 * Handles the reply to creating a gem page. A 0 result carries the new page ID, which goes to the
 * GemSystem page manager and then to InscriptionSystem. Other results are looked up in
 * ErrorManager and shown as a message. The exception is the code ChargeSystem gives as
 * QuickJumpChargeErrorID, which raises the quick-jump-charge event with the same text.
 */
using System;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.InscriptionRev
{
    class NewInscriptionPageRev : IReceriver
    {
        int result;

        int newPageID;

        public NewInscriptionPageRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    // Read only on success; a failed result leaves newPageID as it was, and Invoke
                    // then does not use it.
                    newPageID = mRev.ReadInt();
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
                TSingleton<GemSystem>.GetInstance().pageMgr.OnServerNotifyCreateGemPageResult(newPageID);
                TSingleton<InscriptionSystem>.GetInstance().OnServerNotifyNewInscriptionPage(newPageID);
            }
            else
            {
                ErrorData errData = null;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errData);

                if (errData != null)
                {
                    // The charge check sits inside the errData test, so a code without ErrorData
                    // raises neither event, even if it equals QuickJumpChargeErrorID.
                    if (result == TSingleton<ChargeSystem>.GetInstance().QuickJumpChargeErrorID)
                    {
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyQuickJumpCharge, errData.ErrorDesc);
                    }
                    else
                    {
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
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
