/*
 * Builds a request for a span of the god-king ranking. Init takes the start and end from the
 * argument array, and Write sends them as two ints in that order.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Send
{
    class ReqGodKingRankSend : ISender
    {
        int m_iStart;
        int m_iEnd;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iStart);
                send.WriteInt(m_iEnd);
            }
            catch(Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // Fewer than two arguments rejects the request and leaves the fields unchanged; extra
            // arguments are ignored.
            if (datas.Length < 2)
            {
                return false;
            }

            // Unboxing needs a boxed int exactly; a boxed long or short throws
            // InvalidCastException.
            m_iStart = (int)datas[0];
            m_iEnd = (int)datas[1];

            return true;
        }
        #endregion
    }
}
