/*
 * Reads a single int of seconds and passes it to ServerTime as the new base time.
 */
using System;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 同步服务器时间
    /// </summary>
    class SyncServerTimeRev : AutoIReceriver<SyncServerTimeRev>, IReceriver
    {

        private int mSeconds;
        public SyncServerTimeRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // If the read throws, mSeconds keeps its previous value and Read returns false.
                mSeconds = mRev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            ServerTime.OnServerNotifyUpdateBaseTime(mSeconds);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
