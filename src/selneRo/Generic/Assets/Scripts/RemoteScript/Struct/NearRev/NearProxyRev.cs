/*
 * Receives a single int char id and, in Invoke, hands it to the NearFieldServer singleton through
 * SetProxyCharId. Read only buffers the value, and server state changes in Invoke, so Read must
 * run first.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearRev
{
    class NearProxyRev : AutoIReceriver<NearProxyRev>
    {
        private int mCharId;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mCharId = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // Uses whatever mCharId holds from the latest Read. If that Read threw, the field
            // keeps its earlier value.
            TSingleton<NearFieldServer>.GetInstance().SetProxyCharId(mCharId);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
