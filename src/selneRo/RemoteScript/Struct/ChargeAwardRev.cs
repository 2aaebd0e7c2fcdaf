/*
 * Handles the reply to a charge award claim: Read takes the result code and, on zero, the id of
 * the claimed award. Invoke passes that id to the charge manager, or looks up the error entry for
 * the code and raises a notify-message UI event with its description.
 */
using System;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class ChargeAwardRev : IReceriver
    {
        private int result;
        private int chargeAwardID;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (0 == result)
                {
                    // The award id is present in the stream only on success; otherwise
                    // chargeAwardID keeps its previous value.
                    chargeAwardID = mRev.ReadInt();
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
            if (0 == result)
            {
                TSingleton<PackageSystem>.GetInstance().chargeMgr.OnNotifyGetChargeAwardResult(chargeAwardID);
            }
            else
            {
                ErrorData data = null;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out data);
                // A code with no ErrorManager entry leaves data null, and nothing is shown.
                if (null != data)
                {
                    TSingleton<GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
