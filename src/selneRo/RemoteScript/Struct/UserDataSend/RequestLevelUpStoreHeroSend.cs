/*
 * Sends a hero level-up request. Init reads a money type byte and a hero id, and Write emits the
 * byte before the int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class RequestLevelUpStoreHeroSend : AutoISender<RequestLevelUpStoreHeroSend>, ISender
    {
        int m_HeroID;//角色静态ID
      
        byte m_MoneyType;

        public RequestLevelUpStoreHeroSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {            	
                // The order on the wire is money type, then hero id, matching the argument order
                // in Init.
                send.WriteByte(m_MoneyType);
                send.WriteInt(m_HeroID);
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
            if (datas.Length < 1)
                return false;

            // Expects {byte, int}, for example {(byte)1, 3005}. A one-entry array passes the
            // length check and then throws IndexOutOfRangeException at datas[1].
            m_MoneyType = (byte)datas[0];
            m_HeroID = (int)datas[1];	

            return true;
        }
    }
}
