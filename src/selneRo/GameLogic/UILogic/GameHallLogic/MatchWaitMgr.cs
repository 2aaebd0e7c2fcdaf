/*
 * Keeps the server's estimated match wait time and a flag for waiting to join a match.
 * OnServerNotifyWaitTime overwrites the estimate on each call, and WaitJoin is set and read by
 * other code.
 */
using System;
using xGameUtility;

namespace selneRo.GameLogic.UILogic.GameHallLogic
{
    /// <summary> 匹配等待管理器
    /// </summary>
    public class MatchWaitMgr : TSingleton<MatchWaitMgr>, IDisposable
    {
        /// <summary> 预估时间
        /// </summary>
        private int mEstimatedWaitTime;

        /// <summary> 等待入场
        /// </summary>
        private bool mbWaitJoin = false;
        /// <summary> 获取预估等待时间
        /// </summary>
        public int EstimatedWaitTime { get { return mEstimatedWaitTime; } }
        /// <summary> 等待入场
        /// </summary>
        public bool WaitJoin
        {
            get { return mbWaitJoin; }
            set { mbWaitJoin = value; }
        }
        internal void OnServerNotifyWaitTime(int waitTime)
        {
            mEstimatedWaitTime = waitTime;
        }
        /// <summary>
        /// Holds nothing to release; the stored values stay as they are.
        /// </summary>
        public void Dispose()
        {

        }
    }
}
