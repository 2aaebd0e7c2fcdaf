/*
 * Reports loading progress for a character on a team. ShouldSend passes only entries for the local
 * player's team. Init stores three boxed ints, and Write narrows team and progress to one byte
 * each before the full character ID.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatSend
{
    class PvpLoadProgressSend : AutoISender<PvpLoadProgressSend>
    {
        int progress;
		int teamId;
		int charId;
		
        public bool Write(BaseStructSend send)
        {
            try
            {
                // Only the low byte is kept, so values above 255 wrap; a progress of 300 is sent
                // as 44.
                send.WriteByte((byte)teamId);
                send.WriteByte((byte)progress);
                send.WriteInt(charId);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool Init(object[] datas)
        {
			if (datas.Length < 3)
			{
                return false;
			}
			
			teamId = (int)datas[0];
			progress = (int)datas[1];
			charId = (int)datas[2];
			
			return true;
        }

        public bool ShouldSend(object[] datas)
        {
			if (datas.Length < 3)
			{
				return false;
			}
			
			// datas[0] must be a boxed int team ID, compared with the local PlayerTeamID.
			int teamid_danger = (int)datas[0];
			if (teamid_danger != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
				return false;
			
			return true;
        }
    }
}
