/*
 * Sends a request to open one gem page slot. The body is only the slot id, written as a single
 * byte set by Init.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;

namespace selneRo.RemoteScript.Struct.Gem.Send
{
    class ReqOpenGemPageSlotSend : ISender
    {
        private byte slotId = 0;

        public ReqOpenGemPageSlotSend()
        { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(slotId);
            }
            catch (System.Exception e)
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
            // Null or empty arguments fail Init and keep the last slot id. datas[0] must be a
            // boxed byte, since unboxing a boxed int to byte throws InvalidCastException.
            if (null == datas || datas.Length < 1)
            {
                return false;
            }

            slotId = (byte)datas[0];
            return true;
        }
    }
}
