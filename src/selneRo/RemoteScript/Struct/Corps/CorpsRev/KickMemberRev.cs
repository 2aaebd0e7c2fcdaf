/*
 * Decodes the reply to removing a member from the corps. On a zero result the kicked character id
 * goes to the corps system. Otherwise the error text for the code is shown and the corps system is
 * not called.
 */
using System;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class KickMemberRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int result;
        int charId;
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                if (result == 0)
                {
                    // The character id is sent only on success, so a failure reply consists of the
                    // result code alone.
                    charId = mRev.ReadInt();
                }
            }
            catch (Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }
        public void Invoke()
        {
            if (result == 0)
            {
                CorpsSystem.GetInstance().OnServerNotifyKickResult(charId);
            }
            else
            {
                Project.Assets.Scripts.DataManager.Error.ErrorData errData;
                Project.Assets.Scripts.DataManager.Error.ErrorManager.GetInstance().GetData(result, out errData);
                // A code with no ErrorData produces no message.
                if (errData != null)
                {
                    GameLogic.UILogic.UILogicManager.GetInstance().RaiseUIEvent(GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errData.ErrorDesc);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
