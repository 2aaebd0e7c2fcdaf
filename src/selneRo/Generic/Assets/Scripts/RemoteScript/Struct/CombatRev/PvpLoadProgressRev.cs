/*
 * Feeds players' loading progress into level state while the level is still loading. Read takes a
 * team byte, a progress byte and an int character id. ShouldInvoke accepts everything while
 * near-field is connected; otherwise it rejects the local player's own id. Invoke writes the
 * progress to the character entry of the team's CombatTeamInfo and to LevelInfoManager. It
 * refreshes the enemy rate when the team is the enemy team, and on a near-field server it calls
 * CheckPVPLoaded.
 */
using System; 
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.OB;
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvpLoadProgressRev : AutoIReceriver<PvpLoadProgressRev>, IReceriver
    {
        int teamId;
        int progress;
        int charID;

        public PvpLoadProgressRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                teamId = bev.ReadByte();
                progress = bev.ReadByte();
                charID = bev.ReadInt();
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
            // Once m_AllLoaded is true, later progress messages change nothing.
            if (!TSingleton<LevelInfoManager>.GetInstance().m_AllLoaded.Value)
            {
                CombatTeamInfo teaminfo;
                TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(teamId, out teaminfo);

                if (teaminfo == null)
                    return;

                // When in observer mode during record playback, the received progress is replaced
                // by 100 before it is stored anywhere.
                if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode
                    && TSingleton<OBRecordSystem>.GetInstance().CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play))
                {
                    progress = 100;
                }
                // charID must belong to teamId here, since the result of GetCombatChar is used
                // directly.
                var charInfo = teaminfo.GetCombatChar(charID);
                charInfo.LoadingProgress = progress;
                TSingleton<LevelInfoManager>.GetInstance().UpdatePlayerLoadingProgress(charID, progress);

                // The enemy rate is read from the team's GetLoadingProgress after this character's
                // entry has been updated.
                if (teamId == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID)
                    TSingleton<LevelInfoManager>.GetInstance().m_EnemyBattleInitRate.Value = teaminfo.GetLoadingProgress;
                if (TSingleton<NearFieldManager>.GetInstance().IsServer())
                    TSingleton<NearFieldServer>.GetInstance().CheckPVPLoaded();
            }
        }

        public bool ShouldInvoke()
        {
            // While connected, the local player's own progress messages are applied as well.
            if (TSingleton<NearFieldManager>.GetInstance().IsConnected())
                return true;
            if (charID == TSingleton<UserData>.GetInstance().charId)
                return false;

            return true;
        }

    }
}
