/*
 * Handles a one-int result reply for renewing character credit. A zero result does nothing. A
 * non-zero result is looked up in the error table, and if an entry comes back, its description is
 * raised as a notify-message UI event.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class RenewCharCreditRev : IReceriver
    {
        private int result;

        public RenewCharCreditRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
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
            if (result != 0)
            {
                ErrorData errdata;
                // Success of the lookup is judged by errdata being non-null, not by the value
                // GetData returns.
                xGameUtility.TSingleton<ErrorManager>.GetInstance().GetData(result, out errdata);
                if (errdata != null)
                {
                    xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errdata.ErrorDesc);
                }
            }
        }


        public bool ShouldInvoke()
        {
            return true;
        }

    }



}
