using System;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev;
#if UNITY_ANDROID || UNITY_EDITOR
using selneRo.Asdk;
#endif

namespace selneRo.Project.Assets.Scripts.DataManager.Combat.Struct
{
    //战斗开始通知包
    class PvpCombatStartetRev : AutoIReceriver<PvpCombatStartetRev>
    {
        long mEndTimePoint;
        int mEndTime;
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mEndTime = mRev.ReadInt();
                mEndTimePoint = mRev.ReadInt64();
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
            TSingleton<LevelInfoManager>.GetInstance().BServerStart = true;
            if (TSingleton<LevelInfoManager>.GetInstance().m_BattleInitRate.Value >= 100)
            {
                if (!TSingleton<LevelInfoManager>.GetInstance().m_bOBStarted)
                {
                    TSingleton<LevelInfoManager>.GetInstance().m_bOBStarted = true;
                }
                TSingleton<LevelInfoManager>.GetInstance().m_BattleTime.ValueInt = mEndTime / 1000;
                TSingleton<LevelInfoManager>.GetInstance().m_AllLoaded.Value = true;

                if (TSingleton<LevelInfoManager>.GetInstance().m_BattleTime.ValueInt < 7200)
                {
                    TSingleton<LevelInfoManager>.GetInstance().m_bOBStarted = false;
                }
            }
            else
            {
                TSingleton<RemoteManager>.GetInstance().Dispose();
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
