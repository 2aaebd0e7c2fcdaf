/*
 * Receives a list of mail instance ids, prefixed by a one-byte count, and passes them to
 * MailSystem.OnServerNotifyUpdateReadMail. Read builds a fresh list each time. Invoke drops its
 * reference after handing the list over.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.MailAndNoticeRev
{
    class NotifyReadMailListRev : AutoIReceriver<NotifyReadMailListRev>
    {
        private byte m_byCount;
        private List<int> m_listInstanceID;
        public bool ShouldInvoke()
        {
            return true;
        }

        public bool Read(BaseStructRev mRev)
        {
            // The list is created before the try, so even a failed read leaves a non-null,
            // possibly partial list.
            m_listInstanceID = new List<int>();
            try
            {
                // A byte count caps one message at 255 ids. A count of 0 yields an empty list,
                // which Invoke still forwards.
                m_byCount = mRev.ReadByte();
                for (int i = 0; i < m_byCount; i++)
                {
                    int instanceID = mRev.ReadInt();
                    m_listInstanceID.Add(instanceID);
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
            TSingleton<MailSystem>.GetInstance().OnServerNotifyUpdateReadMail(m_listInstanceID);
            // Clearing the field means the next Read always allocates its own list instead of
            // reusing the one given to MailSystem.
            m_listInstanceID = null;
        }
    }
}
