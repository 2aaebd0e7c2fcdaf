/*
 * Decodes a league's ranking list for one match and forwards the match id and the list to the
 * league rank manager.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.LeagueSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class FindCorpsLeagueRankInfoRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        public int matchId;
        public List<LeagueRankInfo> listRankInfo = new List<LeagueRankInfo>();

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // The list is reused between reads, so it is emptied first.
                listRankInfo.Clear();
                matchId = mRev.ReadInt();
                // The count is a signed short, so a value of zero or less yields an empty list.
                int rankCount = mRev.ReadShort();
                for (int i = 0; i < rankCount; i++)
                {
                    LeagueRankInfo info = new LeagueRankInfo();
                    // The match id is sent once for the whole list, so it is copied into every
                    // entry. Each entry then matches the single-record rank reply.
                    info.matchId = matchId;
                    info.corpsId = mRev.ReadInt();
                    info.corpsIcon = mRev.ReadInt();
                    info.serverId = mRev.ReadShort();
                    info.corpsName = mRev.ReadBString();
                    info.integral = mRev.ReadInt();
                    info.victoryCount = mRev.ReadInt();
                    info.failCount = mRev.ReadInt();
                    info.rank = mRev.ReadInt();
                    listRankInfo.Add(info);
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
            LeagueSystem.GetInstance().leagueRankMgr.OnServerNotifyRankList(matchId, listRankInfo);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
