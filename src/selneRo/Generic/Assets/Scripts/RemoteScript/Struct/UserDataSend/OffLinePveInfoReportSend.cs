/*
 * Reports a list of comma-separated records. ShouldSend captures the list from its first argument,
 * and Write turns each entry into two ints and a string. Init stores nothing, so Write depends on
 * ShouldSend having run first.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class OffLinePveInfoReportSend : AutoISender<OffLinePveInfoReportSend>,ISender
    {
        List<string> m_strArr = null;
        
        public OffLinePveInfoReportSend()
        { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort((short)m_strArr.Count);
                for (int i = 0; i < m_strArr.Count; i++)
                {
                    string strTemp = m_strArr[i];

                    // An entry such as "3,120,abc" becomes WriteInt(3), WriteInt(120),
                    // WriteBString("abc"). Fewer than three parts, or a non-numeric part, throws,
                    // and the catch makes Write return false.
                    string[] strValue = strTemp.Split(',');
                    send.WriteInt(Convert.ToInt32(strValue[0]));
                    send.WriteInt(Convert.ToInt32(strValue[1]));
                    send.WriteBString(strValue[2]);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }
        public bool Init(object[] datas)
        { 
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            if (datas.Length < 1)
                return false;

            // The as-cast gives null for any other type, and a later Write then fails inside the
            // try and returns false.
            m_strArr = datas[0] as List<string>;

            return true;
        }
    }
}
