/*
 * Sends one type byte taken from the first Init argument.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.RemoteScript.Struct.UserDataSend
{
    public class CoinAwardRateTimeSend : ISender
    {
		private byte type;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(type);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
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
            //先检测数据是否有效
            if (datas == null || datas.Length < 1)
            {
                // A null or empty array fails here instead of throwing.
                return false;
            }
			
			// The entry must be a boxed byte; a boxed int such as 1 throws InvalidCastException.
			this.type = (byte)datas[0];

            return true;
        }
    }
}
