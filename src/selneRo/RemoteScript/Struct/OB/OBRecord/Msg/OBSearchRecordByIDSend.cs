/*
 * Request to search spectator records by a single id, taken from the first Init argument and
 * written as an int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBSearchRecordByIDSend : AutoISender<OBSearchRecordByIDSend>, ISender
    {
        //void ID
        private int m_iID;
        public OBSearchRecordByIDSend() { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iID);
            }
            catch (Exception e)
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
            // Null or empty input fails Init; a first element that is not a boxed int throws on
            // the cast.
            if (null == datas || datas.Length < 1)
            {
                return false;
            }
            this.m_iID = (int)datas[0];
            return true;
        }
    }
}
