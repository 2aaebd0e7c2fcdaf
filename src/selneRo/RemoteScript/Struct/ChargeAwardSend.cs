/*
 * Request to claim a charge award, carrying one int that Init takes from its first argument and
 * Write sends.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    public class ChargeAwardSend : ISender
    {
        private int chargeAwardType;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(chargeAwardType);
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
            if (null == datas || datas.Length < 1)
            {
                return false;
            }

            // The element must be a boxed int; any other type, including a boxed long or short,
            // makes the unboxing cast throw InvalidCastException.
            chargeAwardType = (int)datas[0];
            return true;
        }
    }
}
