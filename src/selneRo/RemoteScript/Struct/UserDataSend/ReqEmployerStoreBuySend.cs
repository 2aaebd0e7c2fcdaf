/*
 * Sends a store purchase as three ints: key, item id and count. Init copies them from the first
 * three arguments, and Write sends them in that order.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqEmployerStoreBuySend : ISender
    {
        private int key;
        private int itemId;
        private int itemCount;

        public ReqEmployerStoreBuySend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(key);
                send.WriteInt(itemId);
                send.WriteInt(itemCount);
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
            // Null input, or fewer than three entries, fails with no field changed. For example,
            // {4, 1200, 2} sends 4, 1200, 2.
            if (datas == null || datas.Length < 3)
                return false;

            key = (int)datas[0];
            itemId = (int)datas[1];
            itemCount = (int)datas[2];
            return true;
        }
    }
}
