/*
 * Requests one role's overall honor statistics. Init stores the role id, server id and a type
 * code, and Write sends them as int, short, int in that order.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Send
{
    class ReqHonorRoleInfo : AutoISender<ReqHonorRoleInfo>
    {
        int m_iRoleID;
        short _ServerID;
        int _type;
        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iRoleID);
                send.WriteShort(_ServerID);
                send.WriteInt(_type);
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
            // Null or fewer than three entries rejects the request; the fields keep their old
            // values.
            if (datas == null || datas.Length < 3)
            {
                return false;
            }

            m_iRoleID = (int)datas[0];
            // Requires a boxed short; a boxed int fails this unboxing cast.
            _ServerID = (short)datas[1];
            _type = (int)datas[2];
            return true;
        }

        #endregion
    }
}
