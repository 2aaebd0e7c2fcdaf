/*
 * Sends a single int char id, taken from the first element passed to Init. It uses the same
 * one-int layout that NearProxyRev reads.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearSend
{
    class NearProxySend : AutoISender<NearProxySend>
    {
        private int mCharId;

        public bool Write(BaseStructSend send)
        {
            try
            {
                // With a null send nothing is written, and the method still returns true.
                if (send != null)
                {
                    send.WriteInt(mCharId);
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
            // An empty array returns false and keeps the previous id. The first element must be a
            // boxed int for the unboxing cast to succeed.
            if (datas.Length < 1)
            {
                return false;
            }
            mCharId = (int)datas[0];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
