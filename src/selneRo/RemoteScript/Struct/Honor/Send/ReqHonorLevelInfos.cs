/*
 * Requests a rank span within one honor level. Init takes the level, start rank and end rank, and
 * Write sends them as three ints in that order.
 */
using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Send
{
    class ReqHonorLevelInfos : AutoISender<ReqHonorLevelInfos>
    {
        int m_iHonorLevel;
        int m_iStartRank;
        int m_iEndRank;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iHonorLevel);
                send.WriteInt(m_iStartRank);
                send.WriteInt(m_iEndRank);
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
            // Fewer than three arguments returns false without touching the fields; further
            // entries are ignored.
            if (datas.Length < 3)
            {
                return false;
            }

            // Unboxing requires each entry to be a boxed int.
            m_iHonorLevel = (int)datas[0];
            m_iStartRank = (int)datas[1];
            m_iEndRank = (int)datas[2];

            return true;
        }

        #endregion
    }
}
