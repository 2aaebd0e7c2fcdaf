/*
 * Reads a player's hero selection, an int player ID followed by a short hero ID, and forwards both
 * to BanSelHeroSystem.NotifySelectHero.
 */
using System;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    class NotifySelectHeroRev : AutoIReceriver<NotifySelectHeroRev>, IReceriver
    {
        private int mPlayerID;
        private int mSelectHeroID;



        public NotifySelectHeroRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mPlayerID = mRev.ReadInt();
                // The hero ID is a short on the wire but is stored as an int.
                mSelectHeroID = mRev.ReadShort();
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
            // The player ID comes first and the hero ID second, in the same order they were read.
            TSingleton<BanSelHeroSystem>.GetInstance().NotifySelectHero(mPlayerID, mSelectHeroID);
            return;
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
