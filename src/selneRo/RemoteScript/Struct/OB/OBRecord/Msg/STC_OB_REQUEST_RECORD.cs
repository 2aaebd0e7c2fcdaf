/*
 * Requests and receives a list of replay records. OBRequestRecordSend writes one byte, the record
 * type from its first Init argument. OBRequestRecordRev stores the type byte it gets back, clears
 * OBRecordSystem's records, then reads a short count of CRecordInfo entries and passes each to
 * AddRecordInfoFromServer. Invoke then calls OnRecordListUpdate once.
 */
using selneRo.Generic.Assets.Scripts.RemoteScript;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    internal class OBRequestRecordSend : AutoISender<OBRequestRecordSend>, ISender
    {
        private byte mRoomMode;

        public OBRequestRecordSend()
        {

        }


        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(this.mRoomMode);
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
            // Same unboxing and byte narrowing as in OBGameListSend.Init; arguments of any other
            // type throw here.
            OBGameInfo.eOBGameType eRecordType = (OBGameInfo.eOBGameType)datas[0];
            this.mRoomMode = (byte)eRecordType;
            return true;
        }
    }

    internal class OBRequestRecordRev : AutoIReceriver<OBRequestRecordRev>, IReceriver
    {
        public OBRequestRecordRev()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            OBRecordSystem.GetInstance().m_eRecordType = (OBGameInfo.eOBGameType)mRev.ReadByte();
            // Cleared before adding, so the reply replaces the earlier record list instead of
            // appending to it.
            OBRecordSystem.GetInstance().ClearRecordInfo();
            int count = mRev.ReadShort();    // 战斗个数
            for (int i = 0; i < count; ++i)
            {
                CRecordInfo info = new CRecordInfo();
                // Records are read back to back, so each ReadFromMsg call must consume exactly one
                // record's bytes or every later record is misread.
                info.ReadFromMsg(mRev);
                OBRecordSystem.GetInstance().AddRecordInfoFromServer(info, true);
            }

            return true;
        }

        public void Invoke()
        {
            OBRecordSystem.GetInstance().OnRecordListUpdate();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
