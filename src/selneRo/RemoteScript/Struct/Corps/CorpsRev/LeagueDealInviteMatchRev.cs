/*
 * Decodes the reply to accepting or refusing a league match invitation. It forwards the result,
 * match id and choice to the match manager whatever the result is.
 */
using System;
using selneRo.GameLogic.Others.LeagueSystem;

namespace selneRo.RemoteScript.Struct.Corps.CorpsRev
{
    class LeagueDealInviteMatchRev : Project.Assets.Scripts.RemoteScript.IReceriver
    {
        int result = 0;
        int matchId = 0;
        bool isAgreeOrRefuse = false;

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                result = mRev.ReadInt();
                // On a non-zero result nothing else follows, and matchId and isAgreeOrRefuse keep
                // their previous values, 0 and false on a new instance.
                if (result == 0)
                {
                    matchId = mRev.ReadInt();
                    // Only a byte of 1 counts as true.
                    isAgreeOrRefuse = mRev.ReadByte() == 1;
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
            // result could be zero. attention to this
            LeagueSystem.GetInstance().matchMgr.OnServerNotifyDealInviteMatchResult(result, matchId, isAgreeOrRefuse);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
