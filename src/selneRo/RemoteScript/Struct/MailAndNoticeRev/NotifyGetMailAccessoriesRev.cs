/*
 * Handles the reply to claiming a mail's attachments. On a zero error code the mail instance id
 * follows, and Invoke passes it to MailSystem.OnServerNotifyGetAccessories. A non-zero code ends
 * the read early, and Invoke instead shows the matching ErrorManager description if one exists.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.MailAndNoticeRev
{
    class NotifyGetMailAccessoriesRev : AutoIReceriver<NotifyGetMailAccessoriesRev>
    {
        private int m_errorCode;
        private int m_iMailInstanceID;

        public bool Read(BaseStructRev mRev)
        {

            try
            {
                m_errorCode = mRev.ReadInt();
                // A failure reply carries only the error code, so reading stops here.
                // m_iMailInstanceID keeps its previous value, but Invoke does not read it on this
                // path.
                if (m_errorCode != 0)
                {
                    return true;
                }
                m_iMailInstanceID = mRev.ReadInt();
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
            if (m_errorCode != 0)
            {
                ErrorData errorData;
                if (TSingleton<ErrorManager>.GetInstance().GetData(m_errorCode, out errorData))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
                }

                return;
            }
            TSingleton<MailSystem>.GetInstance().OnServerNotifyGetAccessories(m_iMailInstanceID);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
