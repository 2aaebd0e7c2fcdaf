/*
 * Decodes a ranked list of players' honor records into PlayerHonorInfo entries and hands the same
 * list to two handlers on PlayerHonorSystem. Read fills the list from the stream. It looks up each
 * honor level through PlayerHonorDataManager and derives each loss count from a total. Invoke then
 * passes the list on and empties it, so a Read has to come before each Invoke.
 */
using System;
using System.Collections.Generic;
using xGameUtility;

using selneRo.DataManager.HonorData;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Receive
{
    class GodKingRankRev : IReceriver
    {
        short                   m_stPlayerCount;
        int                     m_iTotalTimes;

        List<PlayerHonorInfo> m_listInfos = new List<PlayerHonorInfo>();
        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            // Emptied before parsing, so a repeated read never mixes its entries with those of an
            // earlier message.
            m_listInfos.Clear();

            try
            {
                // The count is a short, so a message holds at most 32767 entries; zero or a
                // negative value gives an empty list.
                m_stPlayerCount = mRev.ReadShort();
                for (int i = 0; i < m_stPlayerCount; i++)
                {
                    PlayerHonorInfo info = new PlayerHonorInfo();

                    // Fields are read in the exact order the message lays them out; skipping or
                    // reordering one shifts every later value.
                    info.PlayerID = mRev.ReadInt();
                    info.Honor = mRev.ReadInt();

                    // The level is not on the wire; it is looked up from the honor value just
                    // read.
                    info.HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelByHonorValue(info.Honor);

                    info.HonorRank = mRev.ReadInt();
                    info.WinTimes = mRev.ReadInt();

                    m_iTotalTimes = mRev.ReadInt();

                    // Losses are derived rather than sent: a total of 10 with 7 wins gives 3.
                    info.LoseTimes = m_iTotalTimes - info.WinTimes;

                    info.HonorRandChangedValue = mRev.ReadInt();
                    info.PlayerName = mRev.ReadBString();
                    info.HeadFrameID = mRev.ReadInt();

                    info.IconID = mRev.ReadInt();
                    info.ServerID = mRev.ReadInt();
                    info.CountryID = mRev.ReadInt();

                    m_listInfos.Add(info);
                }
            }
            catch(Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The god-king and the ladder-king lists both ask with this code, so each is given the
            // answer and pages it by its own count.
            TSingleton<PlayerHonorSystem>.GetInstance().OnServerNotifyGodKingRankList(m_listInfos);
            TSingleton<PlayerHonorSystem>.GetInstance().OnServerNotifyLadderKingList(m_listInfos);

            m_listInfos.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
