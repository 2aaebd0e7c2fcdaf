/*
 * Marks enemy seats as confirmed in hero selection. Read takes a short count of ready enemies, and
 * Invoke sets the confirm state of enemy seats 0 up to that count.
 */
using System; 

using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.SelectHero;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    class PvpEnemySelectHeroConfirmRev : AutoIReceriver<PvpEnemySelectHeroConfirmRev>, IReceriver
    {
        int mEnemyReadyNum;

        public PvpEnemySelectHeroConfirmRev()
        {
        }

        public bool Read(BaseStructRev bev)
        {
            try
            {
                mEnemyReadyNum = bev.ReadShort();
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
            // Seats are marked from index 0, so a count of 3 confirms seats 0, 1 and 2; a zero or
            // negative count changes nothing, and no seat is ever set back to unconfirmed.
            for (int i = 0; i < mEnemyReadyNum; i++)
            {
                TSingleton<SelectHeroSystem>.GetInstance().PlayerSelectMgr.SetSeatConfirmState(TeamType.EnemyTeam, i, true);
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
