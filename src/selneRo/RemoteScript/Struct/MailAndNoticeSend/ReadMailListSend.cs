/*
 * Sends a list of mail instance ids: a byte count followed by that many ints. Both the count and
 * the list come from the caller through Init.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.MailAndNoticeSend
{
    class ReadMailListSend : AutoISender<ReadMailListSend>
    {
        private byte m_byListCount;
        private List<int> m_listInstance;
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(m_byListCount);
                // The loop uses the separately supplied count, not the list's Count, so the list
                // must hold at least that many ids. A shorter list throws, and Write returns
                // false.
                for (int i = 0; i < m_byListCount; i++)
                {
                    send.WriteInt(m_listInstance[i]);
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }

            return true;
        }


        public bool Init(object[] datas)
        {
            if (datas.Length < 2)
            {
                return false;
            }
            // datas[0] must unbox as a byte, which limits one request to 255 ids.
            m_byListCount = (byte)datas[0];
            m_listInstance = (List<int>)datas[1];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
