/*
 * Requests depot contents. Init takes a type byte and a hero instance id, and Write emits them as
 * a byte, then an int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    //用户背包
    class RequestPlayerDepotSend : AutoISender<RequestPlayerDepotSend>, ISender
    {
        /*返回信息中类型：0表示背包，1表示装备，3表示角色装备*/
        private enum BackType
        {
            type_hero = 0,
            type_char = 3
        }

        byte m_byteBackType;
        int m_heroInstanceID;

        public RequestPlayerDepotSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(m_byteBackType);
                send.WriteInt(m_heroInstanceID);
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
            // Both entries are required; fewer fails with neither field changed.
            if (datas.Length < 2)
                return false;
            // The type must be boxed as a byte; a boxed int throws InvalidCastException.
            m_byteBackType = (byte)datas[0];
            m_heroInstanceID = (int)datas[1];
            return true;
        }
    }
}
