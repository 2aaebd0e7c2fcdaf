/*
 * Reads which player confirmed a ban, as an int player ID followed by a short hero ID, and tells
 * BanSelHeroSystem. Only the player ID is forwarded.
 */
using System;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class NotifyConfirmBanRev : AutoIReceriver<NotifyConfirmBanRev>, IReceriver
    {
        private int mPlayerID;
        private int mConfirmHeroID;



        public NotifyConfirmBanRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mPlayerID = mRev.ReadInt();
                // Widened from the short on the wire into an int field.
                mConfirmHeroID = mRev.ReadShort();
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
            // The hero ID is not passed on, so the system learns only who confirmed.
            TSingleton<BanSelHeroSystem>.GetInstance().NotifyConfirmBanHero(mPlayerID);
            return;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
