/*
 * Sends a chip exchange. Init takes a key and an item id from the first two arguments, and Write
 * emits them as two ints in that order.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqChipExchangeSend : ISender
    {
        private int key;
        private int itemId;

        public ReqChipExchangeSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(key);
                send.WriteInt(itemId);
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
            // Null or short input fails before any field changes, so a failed Init leaves the
            // earlier values in place for a later Write.
            if (datas == null || datas.Length < 2)
                return false;

            key = (int)datas[0];
            itemId = (int)datas[1];
            return true;
        }
    }
}
