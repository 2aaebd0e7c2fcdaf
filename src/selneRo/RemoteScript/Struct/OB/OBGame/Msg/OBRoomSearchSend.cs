/*
 * Builds an observer room search request. Init takes the search name from the first argument, and
 * Write puts it on the wire as a B-string. If Write throws, the error goes to
 * ConnectProtocoolHelper and Write returns false. Init must run before Write, or the name is still
 * null.
 */
using selneRo.Generic.Assets.Scripts.RemoteScript;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System;

namespace selneRo.RemoteScript.Struct.OB.OBGame.Msg
{
    class OBRoomSearchSend : AutoISender<OBRoomSearchSend>, ISender
    {
        private byte m_type;
        private string m_strName;
        public OBRoomSearchSend()
        {

        }


        /// <summary>
        /// Only the name goes on the wire; m_type is never written.
        /// </summary>
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteBString(m_strName);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The arguments are ignored, so every initialized request is sent.
        /// </summary>
        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            // A null or empty argument array rejects the send and keeps the earlier name.
            if (datas == null || datas.Length < 1)
            {
                return false;
            }
            // A non-string value throws here; a null passes through to WriteBString.
            m_strName = (string)datas[0];
            return true;
        }
    }
}
