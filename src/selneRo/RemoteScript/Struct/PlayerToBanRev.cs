/*
 * Reads the operator ID and an operation time limit, an int followed by a short, and passes both
 * to BanSelHeroSystem.NotifyBanOperationPlayer.
 */
using System;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class PlayerToBanRev : AutoIReceriver<PlayerToBanRev>, IReceriver
    {
        private int mOperatorID;
        private int mOperateLimitTime;




        public PlayerToBanRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mOperatorID = mRev.ReadInt();
                // The time limit is a short on the wire but is stored as an int.
                mOperateLimitTime = mRev.ReadShort();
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
            // The operator ID comes first and the time limit second, in the same order they were
            // read.
            TSingleton<BanSelHeroSystem>.GetInstance().NotifyBanOperationPlayer(mOperatorID, mOperateLimitTime);
            return;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
