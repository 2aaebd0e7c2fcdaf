/*
 * Handles the reply to selling an item from the depot. Read takes a result int and, only when the
 * result is 0, the gold received. Invoke raises a sell-result UI event with that gold. On failure
 * it instead raises a server-message event carrying the matching ErrorData, if the error table has
 * an entry for the code.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev
{
    class SellItemInDepotRev : AutoIReceriver<SellItemInDepotRev>, IReceriver
    {
        private int result;
        private int receiveGold;

        public SellItemInDepotRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // The gold int is on the wire only for a successful reply, so a failed reply is a
                // single int.
                if (result == 0)
                {
                    receiveGold = mRev.ReadInt();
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
            if (result != 0)
            {
                ErrorData errdata;
                // A non-zero code that is not in the error table produces no UI event at all.
                if (xGameUtility.TSingleton<ErrorManager>.GetInstance().GetData(result, out errdata))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyServerMessage, errdata);
                }
            }
            else
            {

                TSingleton<UILogicManager>.GetInstance()
                    .RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifySellDepotItemResult, receiveGold);
            }
        }


        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
