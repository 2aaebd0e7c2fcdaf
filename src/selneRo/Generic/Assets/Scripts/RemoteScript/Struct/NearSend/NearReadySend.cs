/*
 * Sends a char id and a one-byte ready flag, matching the int-then-byte layout that NearReadyRev
 * reads. Init takes both values from the caller's data. Write emits them only when given a
 * non-null send.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearSend
{
    class NearReadySend : AutoISender<NearReadySend>
    {
        private int mCharId;
        private byte mReady;
        public bool Write(BaseStructSend send)
        {
            try
            {
                if (send != null)
                {
                    send.WriteInt(mCharId);
                    // The receiver treats only the byte value 1 as ready.
                    send.WriteByte(mReady);
                }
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
            if (datas.Length < 2)
            {
                return false;
            }

            mCharId = (int)datas[0];
            // datas[1] must be a boxed byte. A boxed int such as 1 fails the unboxing cast with
            // InvalidCastException.
            mReady = (byte)datas[1];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
