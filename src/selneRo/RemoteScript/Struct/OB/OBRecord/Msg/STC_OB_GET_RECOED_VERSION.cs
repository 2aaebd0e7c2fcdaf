/*
 * OBRecordVersionSend has an empty body: Write, Init and ShouldSend each just return true.
 * OBRecordVersionRev reads a minimum and a maximum version, then replaces OBRecordSystem.m_mapUrl
 * with byte-id to string pairs. The version range is held in fields until Invoke hands it to
 * SetMatchClientVersionScope.
 */
using selneRo.Generic.Assets.Scripts.RemoteScript;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBRecordVersionSend : AutoISender<OBRecordVersionSend>, ISender
    {
        public OBRecordVersionSend()
        {

        }


        public bool Write(BaseStructSend send)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
    }

    class OBRecordVersionRev : AutoIReceriver<OBRecordVersionRev>, IReceriver
    {
        private int m_iMinVersion;
        private int m_iMaxVersion;

        public OBRecordVersionRev()
        {

        }


        public bool Read(BaseStructRev mRev)
        {
            m_iMinVersion = mRev.ReadInt();
            m_iMaxVersion = mRev.ReadInt();

            // Cleared before filling, so ids absent from this reply do not stay.
            OBRecordSystem.GetInstance().m_mapUrl.Clear();
            // The count is unsigned while each id is a single byte, so at most 256 distinct ids
            // can arrive.
            int iCount = mRev.ReadUnShort();
            for(int i = 0; i < iCount; ++i)
            {
                int iID = (int)mRev.ReadByte();
                string url = mRev.ReadBString();
                OBRecordSystem.GetInstance().m_mapUrl.Add(iID, url);
            }
            return true;
        }

        public void Invoke()
        {
            OBRecordSystem.GetInstance().SetMatchClientVersionScope(m_iMinVersion, m_iMaxVersion);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
