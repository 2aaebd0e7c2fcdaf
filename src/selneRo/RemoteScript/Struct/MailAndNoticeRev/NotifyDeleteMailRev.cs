/*
 * Handles the reply to a mail delete. Read takes an error code and a mail instance id. A non-zero
 * code is looked up in ErrorManager and, if found, its description is raised as a UI message; an
 * unknown code shows nothing. Only a zero code reaches MailSystem.OnServerNotifyDeleteMail.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.MailAndNoticeRev
{
    class NotifyDeleteMailRev : AutoIReceriver<NotifyDeleteMailRev>
    {
        private int m_errorCode;
        private int m_iMailInstanceID;

        public bool Read(BaseStructRev mRev)
        {

            try
            {
                m_errorCode = mRev.ReadInt();

                // The instance id is read whatever the code, so this reply always carries both
                // ints.
                m_iMailInstanceID = mRev.ReadInt();
                if (m_errorCode == 0)
                {
                    return true;
                }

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
                // GetData reports through its bool whether the code is known. An unknown code
                // produces no message at all.
                if (TSingleton<ErrorManager>.GetInstance().GetData(m_errorCode, out errorData))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
                }

                return;
            }
            // Reached only on success. The mail removal itself is left to MailSystem.
            TSingleton<MailSystem>.GetInstance().OnServerNotifyDeleteMail(m_iMailInstanceID);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
