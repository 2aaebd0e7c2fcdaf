/*
 * Handles the server's notice of which players act next in hero selection and how long they have.
 * Invoke first replays a confirmation for each player whose selection already holds a hero. It
 * then hands the new operator list and the time limit to the ban-select system.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    internal class PlayerToSelectRev : AutoIReceriver<PlayerToSelectRev>, IReceriver
    {
        private int mOpLimitTime;

        private List<int> mOpPlayerList;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // Wire layout: the time limit as a short, a short player count, then one int
                // character ID per player.
                this.mOpLimitTime = (int)mRev.ReadShort();
                this.mOpPlayerList = new List<int>();
                int opPlayerCount = (int)mRev.ReadShort();
                for (int i = 0; i < opPlayerCount; i++)
                {
                    this.mOpPlayerList.Add(mRev.ReadInt());
                }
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
            IEnumerator enumerator = TSingleton<BanSelHeroModel>.GetInstance().GetSelectInfo().GetEnumerator();
            while (enumerator.MoveNext())
            {
                BanPlayerInfo banPlayerInfo = enumerator.Current as BanPlayerInfo;
                // Entries that are not BanPlayerInfo, or that have no hero (an ID of zero or
                // less), are skipped.
                if (banPlayerInfo != null && banPlayerInfo.SelectHeroID > 0)
                {
                    TSingleton<BanSelHeroSystem>.GetInstance().NotifyConfirmHero(banPlayerInfo.PlayerCharID);
                }
            }
            TSingleton<BanSelHeroSystem>.GetInstance().NotifySelOperationPlayerList(this.mOpPlayerList, this.mOpLimitTime);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
