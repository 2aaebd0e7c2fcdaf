/*
 * Decodes the league configuration list, one entry per match with its id, name, description and
 * start and end times, and hands the whole list to the match manager.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.LeagueSystem;
using selneRo.GameLogic.Helper;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class GetLeagueConfigInfoRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        /// <summary>
        /// Holds the count from the last read. Only Read uses it.
        /// </summary>
        int LeagueCount;
        List<LeagueMatchInfo> listLeagueInfo = new List<LeagueMatchInfo>();

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                listLeagueInfo.Clear();
                // The count is a signed short, so zero or a negative value yields an empty list,
                // which is still forwarded.
                LeagueCount = mRev.ReadShort();
                for (int i = 0; i < LeagueCount; ++i)
                {
                    LeagueMatchInfo matchInfo = new LeagueMatchInfo();
                    matchInfo.matchID = mRev.ReadInt();
                    matchInfo.name = mRev.ReadBString();
                    matchInfo.description = mRev.ReadBString();
                    // Start and end times arrive as integer seconds and are converted with
                    // TimeHelper.GetTimeFromSeconds.
                    matchInfo.matchStartTime = TimeHelper.GetTimeFromSeconds(mRev.ReadInt());
                    matchInfo.matchEndTime = TimeHelper.GetTimeFromSeconds(mRev.ReadInt());
                    listLeagueInfo.Add(matchInfo);
                }
            }
            catch (Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            LeagueSystem.GetInstance().matchMgr.OnServerNotifyLeagueConfigInfo(listLeagueInfo);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
