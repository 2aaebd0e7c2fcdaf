/*
 * Sends the client version number as one 16-bit short taken from the first Init argument.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class ExplorerVersionSend : ISender
    {
        //客户端版本号
        private Int16 version;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(version);
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

      
        public bool Init(object[] datas)
        {
            //先检测数据是否有效
            if (datas.Length < 1)
            {
                // A null array throws NullReferenceException on the length check above instead of
                // reaching this return.
                return false;
            }

            // The entry must be a boxed Int16; a boxed int throws InvalidCastException. Values
            // must fit in -32768 to 32767.
            this.version = (Int16)datas[0];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
