/*
 * Heartbeat payload: Init takes a delay from the first array element as a short and an fps value
 * from the second as a byte, and Write sends them in that order.
 */
using System;

using selneRo.Project.Assets.Scripts.RemoteScript;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class HeartSend : AutoISender<HeartSend>
    {
        short delay;
        byte fps;

        #region ISender 成员

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteShort(delay);
                send.WriteByte(fps);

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
            // An array with fewer than two items returns false; the elements must be boxed as
            // exactly short and byte.
            if (datas.Length < 2)
                return false;
            delay = (short)datas[0];
            fps = (byte)datas[1];

            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        #endregion
    };
}
