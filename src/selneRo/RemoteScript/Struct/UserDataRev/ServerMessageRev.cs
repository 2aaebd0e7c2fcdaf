/*
 * Shows a text message pushed by the server. Read takes one string. Invoke raises it as a
 * notify-message event unless the OB record system is in play mode or the string is empty.
 */
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.UserDataRev
{
    class ServerMessageRev : AutoIReceriver<ServerMessageRev>, IReceriver
    {
        private string mServerMessage = string.Empty;//服务器消息	

        public ServerMessageRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mServerMessage = mRev.ReadBString();
            }
            catch (System.Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // In play mode the message is skipped but not cleared, so it stays in the field until
            // the next Read overwrites it.
            if (TSingleton<OBRecordSystem>.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
            {
                return;
            }

            if (!string.IsNullOrEmpty(mServerMessage))
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, mServerMessage);
                // The message is cleared after it is shown, so a second Invoke without a new Read
                // raises nothing.
                mServerMessage = string.Empty;
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
