/*
 * Writes the team leader ID received from the server into CombatDataRemoteManager's MainUserTeamId
 * on every message.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    class PvpChangeTeamLeader : AutoIReceriver<PvpChangeTeamLeader>, IReceriver
    {
        private int TeamLeaderID;
        public PvpChangeTeamLeader()
        {

        }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // The payload is a single int.
                TeamLeaderID = mRev.ReadInt();
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // The value from Read replaces whatever MainUserTeamId held before.
            TSingleton<CombatDataRemoteManager>.GetInstance().MainUserTeamId = TeamLeaderID;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
