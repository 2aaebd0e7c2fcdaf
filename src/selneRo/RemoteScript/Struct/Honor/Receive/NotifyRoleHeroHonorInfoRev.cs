/*
 * Reads one role's honor statistics for a single hero and passes the role, server and hero ids
 * with the statistics to PlayerHonorSystem. The layout matches the role-wide statistics, except
 * that a hero id follows the server id and no extra list comes after the fixed fields.
 */
using System;
using xGameUtility;

using selneRo.DataManager.HonorData;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Receive
{
    class NotifyRoleHeroHonorInfoRev : AutoIReceriver<NotifyRoleHeroHonorInfoRev>
    {
        #region IReceriver 成员
        int m_iRoleID;
        int m_ServerID;
        int m_iHeroID;
        int m_CombatMode;
        HonorStatics m_statics;
        
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // A fresh object each read, so statistics already handed on are not overwritten.
                m_statics = new HonorStatics();

                m_iRoleID = mRev.ReadInt();
                // Sent as a short and widened to int before it is passed on.
                m_ServerID = mRev.ReadShort();
                m_iHeroID = mRev.ReadInt();
                m_CombatMode = mRev.ReadInt();
                m_statics.PVPTimes = mRev.ReadInt();
                m_statics.PVPWinTimes = mRev.ReadInt();
                m_statics.KillHeroTimes = mRev.ReadInt();
                m_statics.DieTimes = mRev.ReadInt();
                m_statics.KillSoldierTimes = mRev.ReadInt();
                m_statics.DestroyTowerTimes = mRev.ReadInt();
                m_statics.DestroyBaseTimes = mRev.ReadInt();
                m_statics.BattleGold = mRev.ReadInt();
                // The last field; nothing is read after it.
                m_statics.MaxKillHeroTimes = mRev.ReadInt();
            }
            catch(Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            TSingleton<PlayerHonorSystem>.GetInstance().OnServerNotifyRoleHeroInfo(m_iRoleID, m_ServerID, m_iHeroID, m_statics);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
