/*
 * Requests one role's honor statistics for a single hero. Init stores the role id, server id, hero
 * template id and a type code. Write sends them in that order, with the server id as a short and
 * the others as ints.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Send
{
    class ReqHonorRoleHeroInfo : AutoISender<ReqHonorRoleHeroInfo>
    {
        int m_iRoleID;
        short m_ServerID;
        int m_iHeroTemplateID;
        int _type;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iRoleID);
                // Written as a short, matching the short server id in the honor replies.
                send.WriteShort(m_ServerID);
                send.WriteInt(m_iHeroTemplateID);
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
            // Null or fewer than four entries returns false and leaves the fields as they were.
            if (datas == null || datas.Length < 4)
            {
                return false;
            }

            m_iRoleID = (int)datas[0];
            // The second argument must be a boxed short; a boxed int throws InvalidCastException
            // on this cast.
            m_ServerID = (short)datas[1];
            m_iHeroTemplateID = (int)datas[2];
            _type = (int)datas[3];
            return true;
        }

        #endregion
    }
}
