/*
 * Receives a char id and a ready byte, then passes both to NearFieldServer.SetReady in Invoke.
 * Invoke only uses the buffered fields, so it depends on Read having run first.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearRev
{
    class NearReadyRev : AutoIReceriver<NearReadyRev>
    {
        private int mCharId;
        private byte mReady;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mCharId = mRev.ReadInt();
                // The byte follows the int, the same order NearReadySend writes them.
                mReady = mRev.ReadByte();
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
            // Only the byte value 1 counts as ready. Any other value, such as 0 or 2, is passed as
            // false.
            TSingleton<NearFieldServer>.GetInstance().SetReady(mCharId, mReady == 1);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
