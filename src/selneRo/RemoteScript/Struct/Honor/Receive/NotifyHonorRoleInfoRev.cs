/*
 * Reads one role's overall honor statistics into a fresh HonorStatics and passes the role id and
 * statistics to PlayerHonorSystem. The statistics cover battle counts, kills, deaths,
 * destructions, gold and a variable-length list of extra ints. The server id and combat mode are
 * consumed from the stream but not handed on by Invoke.
 */
using System;
using xGameUtility;

using selneRo.DataManager.HonorData;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Honor.Receive
{
    class NotifyHonorRoleInfoRev : AutoIReceriver<NotifyHonorRoleInfoRev>
    {
        int m_iRoleID;
        int m_ServerID;
        int m_CombatMode;
        HonorStatics m_statics;

        #region IReceriver 成员

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                // A new object on each read, so this reader never alters statistics it handed on
                // earlier.
                m_statics = new HonorStatics();
                
                m_iRoleID = mRev.ReadInt();
                // Sent as a short and widened to int.
                m_ServerID = mRev.ReadShort();
                m_CombatMode = mRev.ReadInt();
                m_statics.PVPTimes = mRev.ReadInt();
                m_statics.PVPWinTimes = mRev.ReadInt();
                m_statics.KillHeroTimes = mRev.ReadInt();
                m_statics.DieTimes = mRev.ReadInt();
                m_statics.KillSoldierTimes = mRev.ReadInt();
                m_statics.DestroyTowerTimes = mRev.ReadInt();
                m_statics.DestroyBaseTimes = mRev.ReadInt();
                m_statics.BattleGold = mRev.ReadInt();
                m_statics.MaxKillHeroTimes = mRev.ReadInt();
                // A short count of extra values follows the fixed fields; zero or a negative value
                // adds none.
                short count = mRev.ReadShort();
                for (int i = 0; i < count; i++ )
                {
                    m_statics.m_ExtraList.Add(mRev.ReadInt());
                }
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
            TSingleton<PlayerHonorSystem>.GetInstance().OnServerNotifyRoleHonorInfo(m_iRoleID,m_statics);
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        #endregion
    }
}
