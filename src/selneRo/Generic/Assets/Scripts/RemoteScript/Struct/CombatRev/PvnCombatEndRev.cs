/*
 * Handles the end of a PvN combat from a single winning-team id. Invoke first judges win or loss
 * against the player's team and raises ELE_PVNCOMBAT_END. It then fetches the report for the
 * stored combat id into LevelInfoManager, zeroes four personal counters and writes the result.
 * Finally it raises the report event and disconnects the near-field link.
 */
using UnityEngine;
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using xGameUtility;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.CombatRev
{
    class PvnCombatEndRev : AutoIReceriver<PvnCombatEndRev>
    {

        private int mWinTeam;

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                mWinTeam = mRev.ReadInt();

            }
            catch (Exception e)
            {
                Project.Assets.Scripts.RemoteScript.ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            PvnCombatEndArgs arg = TEventArgs<PvnCombatEndArgs>.AutoCreate();

            arg.winTeam = mWinTeam;

            // Any team other than the player's counts as a loss, so this value has no draw case.
            int iResoult = 0;//胜负判断， 1-胜利， 2-失败

            if(mWinTeam == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
            {
                iResoult = 1;
            }
            else
            {
                iResoult = 2;
            }

            // The end event is raised before the report is prepared, so its handlers see the
            // winning team but not the updated report.
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_PVNCOMBAT_END, null, arg);

#region 战报

            // The report is looked up by the combat id held in CombatDataRemoteManager, not by
            // anything carried in this message.
            int combatId = TSingleton<CombatDataRemoteManager>.GetInstance().combatId;

            // The report is stored on LevelInfoManager, and each ModifyValue call below reads it
            // back from there.
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData = TSingleton<CombatReporterDataManager>.GetInstance().GetCombatReporterData(combatId);

           //战报个人数据清0
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)EActorAttribute.EA_ASSIST_TIMES,
                    delegate(int current)
                    {
                        return 0;
                    }
                );

            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)EActorAttribute.EA_LIVING_TIME,
                                delegate(int current)
                                {
                                    return 0;
                                }
                            );

            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)EActorAttribute.EA_DEATH_TIMES,
                                delegate(int current)
                                {
                                    return 0;
                                }
                            );

            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)EActorAttribute.EA_KILL_NUMBER,
                                delegate(int current)
                                {
                                    return 0;
                                }
                            );

            // The delegate ignores the current value and returns the captured iResoult. For
            // example, when mWinTeam equals PlayerTeamID it writes 1.
            TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData.ModifyValue((int)EActorAttribute.EA_COMBAT_IS_WINTEAM,
                                delegate(int current)
                                {
                                    return iResoult;
                                }
                            );


            // The report object itself is the event argument, so handlers receive the counters
            // already reset.
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_SERVER_NOTIFY_COMBAT_REPORTER, null, TSingleton<LevelInfoManager>.GetInstance().CurrentCombatReporterData);
#endregion

             // The disconnect comes last, so the events and the report are handled while the link
             // is still open.
             selneRo.Project.Assets.Scripts.RemoteScript.NearFieldManager.GetInstance().Disconnect();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
