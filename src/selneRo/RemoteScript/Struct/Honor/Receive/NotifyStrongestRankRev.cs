/*
 * Read empties the list, reads a short entry count, then reads each entry's fields in a fixed wire
 * order, filling the honor level from local level data and the losses from total minus wins.
 * Invoke passes the filled list to the honor system's strongest-ranking handler and then clears
 * it. The list is state shared by the two methods, so Read must run before Invoke.
 */
using System;
using System.Collections.Generic;
using xGameUtility;

using selneRo.DataManager.HonorData;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;

namespace selneRo.RemoteScript.Struct.Honor.Receive
{
    /// <summary>
    /// Reads the strongest-player ranking with the same per-entry layout as the king lists.
    /// </summary>
    class NotifyStrongestRankRev : AutoIReceriver<NotifyStrongestRankRev>
    {
        short m_stPlayerCount;
        int m_iTotalTimes;

        List<PlayerHonorInfo> m_listInfos = new List<PlayerHonorInfo>();
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            m_listInfos.Clear();

            try
            {
                // A zero or negative count skips the loop, and an empty list is passed on.
                m_stPlayerCount = mRev.ReadShort();
                for (int i = 0; i < m_stPlayerCount; i++)
                {
                    PlayerHonorInfo info = new PlayerHonorInfo();

                    info.PlayerID = mRev.ReadInt();
                    info.Honor = mRev.ReadInt();

                    // The level comes from the honor value through the data manager rather than
                    // from the stream.
                    info.HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelByHonorValue(info.Honor);

                    info.HonorRank = mRev.ReadInt();
                    info.WinTimes = mRev.ReadInt();

                    // This holds only the current entry's total and is overwritten for each entry;
                    // it is used only to work out losses.
                    m_iTotalTimes = mRev.ReadInt();

                    // Losses = total - wins; for example, 50 total and 32 wins gives 18.
                    info.LoseTimes = m_iTotalTimes - info.WinTimes;

                    info.HonorRandChangedValue = mRev.ReadInt();
                    info.PlayerName = mRev.ReadBString();
                    info.HeadFrameID = mRev.ReadInt();

                    // Reads must keep the server's order; one read out of place shifts every later
                    // field.
                    info.IconID = mRev.ReadInt();
                    info.ServerID = mRev.ReadInt();
                    info.CountryID = mRev.ReadInt();
                    m_listInfos.Add(info);
                }
            }
            catch(Exception e)
            {
                // Entries added before a failure stay in the list until the next Read clears it.
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<PlayerHonorSystem>.GetInstance().OnServerNotifyStrongestInfos(m_listInfos);

            // Cleared after the honor system is called, so a stored reference would see an empty
            // list.
            m_listInfos.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        /// <summary>
        /// Returns the local user's server ID.
        /// </summary>
        private Int32 _GetThisServerID()
        {
            Int32 id = TSingleton<UserData>.GetInstance().serverId;


            return id;
        }

        #endregion
    }
}
