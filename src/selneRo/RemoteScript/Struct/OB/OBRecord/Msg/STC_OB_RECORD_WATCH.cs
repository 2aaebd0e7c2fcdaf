/*
 * Requests a record watch by id and delivers the server's answer to OBRecordSystem. The sender's
 * Init stores one id, which Write puts on the wire as a single int. The receiver's Read fills
 * three fields from the reply, and Invoke hands them to BuyRecordResult, so Read must run before
 * Invoke.
 */
using selneRo.Generic.Assets.Scripts.RemoteScript;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBRecordWatchSend : AutoISender<OBRecordWatchSend>, ISender
    {
        private int m_iID;
        public OBRecordWatchSend()
        {

        }


        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(this.m_iID);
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
            if (datas == null || datas.Length < 1)
            {
                return false;
            }
            // datas[0] must be a boxed int or the cast throws; a null or empty array returns false
            // and leaves the earlier id in place.
            m_iID = (int)datas[0];
            return true;
        }
    }

    class OBRecordWatchRev : AutoIReceriver<OBRecordWatchRev>, IReceriver
    {
        private int m_iID;
        private string m_strRecordName;
        private eRecordBuyRes m_buyRes;

        public OBRecordWatchRev()
        {

        }


        /// <summary>
        /// Result byte, record id and name are read in that order; the result is cast without a
        /// range check.
        /// </summary>
        public bool Read(BaseStructRev mRev)
        {
            m_buyRes = eRecordBuyRes.Count;
            m_buyRes = (eRecordBuyRes)mRev.ReadByte();
            m_iID = mRev.ReadInt();
            m_strRecordName = mRev.ReadBString();
            return true;
        }

        public void Invoke()
        {
            // Passes the id and name exactly as read, along with the result byte's cast value.
            OBRecordSystem.GetInstance().BuyRecordResult(m_iID, m_strRecordName, m_buyRes);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
