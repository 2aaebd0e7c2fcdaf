/*
 * Request to search spectator records by hero id and keyword: Init stores both from its arguments,
 * and Write sends the id as an int followed by the keyword as a BString.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.OB.OBRecord.Msg
{
    class OBSearchRecordSend : AutoISender<OBSearchRecordSend>, ISender
    {
        // void Write Data
        //void Hero ID 0: all
        private int m_iHeroID;
        //void KeyWord
        private string m_strKey;
        public OBSearchRecordSend() { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(m_iHeroID);
                send.WriteBString(m_strKey);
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
            // Both elements are required; the id must be a boxed int and the keyword a string or
            // null, otherwise the casts throw.
            if (null == datas || datas.Length < 2)
            {
                return false;
            }
            this.m_iHeroID = (int)datas[0];
            this.m_strKey = (string)datas[1];
            return true;
        }
    }
}
