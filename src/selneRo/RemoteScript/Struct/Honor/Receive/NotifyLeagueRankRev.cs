/*
 * Parses a league ranking reply: an int match type, then a short-counted list of corps entries.
 * Each entry holds id, icon, server, points, rank and name. Invoke passes the type and the list to
 * the league rank manager.
 */
using System;
using System.Collections.Generic;
using xGameUtility;

using selneRo.GameLogic.Others.LeagueSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Receive
{
    class NotifyLeagueRankRev : IReceriver
    {
        private int type;
        private List<LeagueRankInfo> list = new List<LeagueRankInfo>();

        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Emptied before reading so old entries never mix with new ones.
                list.Clear();
                type = mRev.ReadInt();
                // Zero or a negative count gives an empty list.
                short count = mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    LeagueRankInfo info = new LeagueRankInfo();
                    // Stamped on every entry from the header rather than read per entry.
                    info.matchId = type;
                    info.corpsId = mRev.ReadInt();
                    info.corpsIcon = mRev.ReadInt();
                    info.serverId = mRev.ReadInt();
                    info.integral = mRev.ReadInt();

                    info.rank = mRev.ReadInt();
                    // The name is the last field of each entry, after the rank.
                    info.corpsName = mRev.ReadBString();
                    list.Add(info);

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
            TSingleton<LeagueSystem>.GetInstance().leagueRankMgr.OnServerNotifyCareerRankList(type, list);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
