/*
 * Sends one server id and one time value, both as 16-bit shorts, in the order Init receives them.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class CombatServerPingListSend : AutoISender<CombatServerPingListSend>, ISender
    {
        Int16 serverId = 0;
        Int16 time = 0;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // Each value takes two bytes, so ids and times must fit in -32768 to 32767.
                send.WriteShort(serverId);
                send.WriteShort(time);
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
            if (datas.Length < 2)
            {
                return false;
            }

            // Both entries must be boxed Int16; a boxed int throws InvalidCastException, so
            // callers have to cast before boxing.
            serverId = (Int16)datas[0];
            time = (Int16)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
