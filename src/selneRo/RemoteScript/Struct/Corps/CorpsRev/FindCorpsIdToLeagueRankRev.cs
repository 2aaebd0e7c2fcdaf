/*
 * Decodes a single corps' standing in a league and hands it to the league rank manager.
 */
using selneRo.GameLogic.Others.LeagueSystem;


namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class FindCorpsIdToLeagueRankRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        /// <summary>
        /// Public and created once. Each Read overwrites its fields in place, so Invoke always
        /// passes the same object.
        /// </summary>
        public LeagueRankInfo rankInfo = new LeagueRankInfo();

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // The field order matches one entry of the rank list reply, except that the match
                // id is carried in this record rather than once for the whole list.
                rankInfo.matchId = mRev.ReadInt();
                rankInfo.corpsId = mRev.ReadInt();
                rankInfo.corpsIcon = mRev.ReadInt();
                rankInfo.serverId = mRev.ReadShort();
                rankInfo.corpsName = mRev.ReadBString();
                rankInfo.integral = mRev.ReadInt();
                rankInfo.victoryCount = mRev.ReadInt();
                rankInfo.failCount = mRev.ReadInt();
                rankInfo.rank = mRev.ReadInt();
            }
            catch (System.Exception ex)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            LeagueSystem.GetInstance().leagueRankMgr.OnServerNotifyCorpsRankInfo(rankInfo);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
