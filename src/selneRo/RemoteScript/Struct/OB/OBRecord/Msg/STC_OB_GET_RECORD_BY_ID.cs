/*
 * Fetches a single replay record. OBGetRecordByIDSend writes four ints taken from its Init
 * arguments, in the order battle server id, combat id, start time and record id.
 * OBGetRecordByIDRev reads a result byte and parses a CRecordInfo only when that byte is 0. Invoke
 * passes the record to OnGetRecordDone, or null when the result was non-zero or parsing threw.
 */
using selneRo.Generic.Assets.Scripts.RemoteScript;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBGetRecordByIDSend : AutoISender<OBGetRecordByIDSend>, ISender
    {
        private int m_nBattleServerID;
        private int m_nCombatID;
        private int m_nStartTime;
        private int cordId;
        public OBGetRecordByIDSend()
        {

        }


        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_nBattleServerID);
                send.WriteInt(m_nCombatID);
                send.WriteInt(m_nStartTime);
                send.WriteInt(this.cordId);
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
            // Every argument must be a boxed int; a boxed long or other type makes the unboxing
            // cast throw.
            if (datas == null || datas.Length < 4)
            {
                return false;
            }
            m_nBattleServerID = (int)datas[0];
            m_nCombatID = (int)datas[1];
            m_nStartTime = (int)datas[2];
            cordId = (int)datas[3];
            return true;
        }
    }

    class OBGetRecordByIDRev : AutoIReceriver<OBGetRecordByIDRev>, IReceriver
    {
        /// <summary>
        /// Carries the parsed record from Read to Invoke; null marks a failed or rejected lookup.
        /// </summary>
        private CRecordInfo m_recInfo;

        public OBGetRecordByIDRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Reset first so that a record from an earlier reply is never handed on again.
                m_recInfo = null;
                byte res = mRev.ReadByte();
                if (res == 0)
                {
                    m_recInfo = new CRecordInfo();
                    m_recInfo.ReadFromMsg(mRev);
                }
            }
            catch (System.Exception)
            {
                m_recInfo = null;
                // A parse error discards the partly read record and makes Read report failure.
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            OBRecordSystem.GetInstance().OnGetRecordDone(m_recInfo);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
