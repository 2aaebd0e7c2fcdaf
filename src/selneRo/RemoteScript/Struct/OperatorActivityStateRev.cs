/*
 * Reads a batch of activity states and applies each entry directly to PackageSystem managers while
 * reading; Invoke does nothing. Wire layout: a short count of (id, task id, state byte) operator
 * activity entries; then an open byte, a group byte and an int charge value for the daily charge
 * activity; then a byte count of (id, task id, state byte) everyday task entries. Because updates
 * happen as they are read, an exception partway leaves the earlier entries already applied.
 */
namespace selneRo.RemoteScript.Struct
{
    using System;
    using selneRo.GameLogic.Others.PackageSystem;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class OperatorActivityStateRev : IReceriver
    {
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // A count of zero or less skips the loop.
                int count = mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    int id = mRev.ReadInt();
                    int taskId = mRev.ReadInt();
                    // The state byte is cast straight to OperatorActivityState; on this side the
                    // value is not checked against the enum's defined members.
                    OperatorActivityState opState = (OperatorActivityState) mRev.ReadByte();
                    TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.OnServerNotifyUpdateActivityState(id, taskId, opState);
                }
                // Only a byte equal to 1 counts as open; 0, 2 or any other value reads as closed.
                bool open = mRev.ReadByte() == 1;
                int group = mRev.ReadByte();
                int chargeValue = mRev.ReadInt();
                TSingleton<PackageSystem>.GetInstance().operatorActivityMgr.OnServerNotifyIntradayChargeActivityState(open, group, chargeValue);
                // Unlike the first list, this count is a single byte.
                int taskCount = mRev.ReadByte();
                for (int j = 0; j < taskCount; j++)
                {
                    int id = mRev.ReadInt();
                    int taskId = mRev.ReadInt();
                    byte state = mRev.ReadByte();
                    TSingleton<PackageSystem>.GetInstance().everydayTaskMgr.OnServerNotifyUpdateActivityState(id, taskId, state);
                }
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// All state was already applied in Read, so there is nothing left to do here.
        /// </summary>
        public void Invoke()
        {
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
