/*
 * Keeps a local file of battle results recorded while offline and uploads it once back online.
 * SaveRecordToFile appends one line per battle to a file named for the current server and
 * character. SendRecordToServer sends the oldest ten lines. When the server's report-success event
 * arrives, _onReportSuc drops those same ten lines from the front of the file. The singleton
 * subscribes to that event when it is constructed and unsubscribes in Dispose, so trimming only
 * happens while it is alive.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using LevelConfig = selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using CombatReporter = selneRo.Project.Assets.Scripts.DataManager.CombatReporter;

namespace selneRo.RemoteScript
{
    public class OfflineBattleResultMgr : TSingleton<OfflineBattleResultMgr>, System.IDisposable
    {
        /// <summary>
        /// Directory under Unity's persistent data path; it is created on the first save if it is
        /// missing.
        /// </summary>
        private string m_dirRecord = Application.persistentDataPath + "/xgameRecord/";
        private string m_pathRecord = string.Empty;

        public OfflineBattleResultMgr()
        {
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOffLinePveInfoReportSuc, _onReportSuc);
        }

        public void Dispose()
        {
            UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyOffLinePveInfoReportSuc, _onReportSuc);
        }

        private string GetRecordFilePath()
        {
            string path = m_dirRecord + "offlinewar_" + UserData.GetInstance().serverId + "_" + UserData.GetInstance().charId + ".rec";
            if (m_pathRecord != path)
            {
                // Rebuilt from the current server and character ids, so a switch within the
                // session moves to that character's file.
                m_pathRecord = path;
            }
            return m_pathRecord;
        }

        //保存信息到本地
        public void SaveRecordToFile()
        {
            // Records are only written in offline mode, so online battles never reach the file.
            if (!RemoteManager.GetInstance().OffLine) return;

            if (!System.IO.Directory.Exists(m_dirRecord))
            {
                System.IO.Directory.CreateDirectory(m_dirRecord);
            }
            // Opens the file in append mode, so each call adds a line and keeps the earlier ones.
            StreamWriter sw = new StreamWriter(GetRecordFilePath(), true);
            if (sw != null)
            {
                int killP = 0;
                int killE = 0;

                // PVP kill counts come from the combat reporter. Other modes read hero kills from
                // each team's statistics.
                if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP)
                {
                    CombatReporter.CombatReporterData crd = LevelInfoManager.GetInstance().CurrentCombatReporterData;
                    killP = crd.GetValue((int)CombatReporter.COMBAT_REPORTER_DATA_ENM.OUR_TEAM_KILL_HERO_NUM);
                    killE = crd.GetValue((int)CombatReporter.COMBAT_REPORTER_DATA_ENM.ENEMY_TEAM_KILL_HERO_NUM);
                }
                else
                {
                    LevelConfig.TeamStatics playerTeamStatics;
                    bool ret = LevelInfoManager.GetInstance().GetTeamStatics(LevelInfoManager.GetInstance().PlayerTeamID, out playerTeamStatics);

                    // If the team statistics lookup fails, the count stays 0 instead of aborting
                    // the save.
                    if (ret)   killP = playerTeamStatics.m_KillRoles[xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.HEROACTOR].Value;

                    LevelConfig.TeamStatics enemyTeamStatics;
                    ret = LevelInfoManager.GetInstance().GetTeamStatics(LevelInfoManager.GetInstance().EnmyTeamID, out enemyTeamStatics);
                    if (ret) killE = enemyTeamStatics.m_KillRoles[xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.HEROACTOR].Value;
                }

                DynamicCharactor dc = DynamicCharactorMgr.GetInstance().FindCharactor(LevelInfoManager.GetInstance().GetMainHeroID());

                // A line has the form mode,roleId,ourKills:enemyKills; for example, mode 2, role
                // 1001, 3 kills to 1 gives "2,1001,3:1".
                string record = ((int)CombatDataRemoteManager.GetInstance().RemoteMode)
                    + "," + (((CharactorData)dc.staticData).RoleID)
                    + "," + killP + ":" + killE;

                sw.WriteLine(record);
                UnityEngine.Debug.Log("SaveRecordToFile:" + record);
                sw.Close();
            }
        }

        //获取本地存储的战报
        private List<string> getReocrdList()
        {
            // Returns an empty list when no file exists, so callers can rely on Count alone.
            List<string> lstRec = new List<string>();
            if (System.IO.File.Exists(GetRecordFilePath()))
            {
                StreamReader sr = new StreamReader(GetRecordFilePath(), true);
                if (sr != null)
                {
                    string fileText;
                    while ( (fileText = sr.ReadLine()) != null )
                    {
                        // Blank lines are skipped, so they never count toward the batch of ten.
                        if (fileText.Equals(string.Empty))
                            continue;

                        lstRec.Add(fileText);
                    }
                    sr.Close();
                }
            }
            return lstRec;
        }
        
        /// <summary>
        /// Runs on the report-success event and removes the first ten records, which are the batch
        /// SendRecordToServer sent.
        /// </summary>
        private void _onReportSuc(object param)
        {
            UnityEngine.Debug.Log("_onReportSuc");
            int cnt = 10;
            List<string> lstTmp = getReocrdList();
            // With ten or fewer records the whole file is deleted.
            if (lstTmp.Count <= cnt)
            {
                System.IO.File.Delete(GetRecordFilePath());
            }
            else
            {
                // With 13 records, for example, the first ten are dropped and the remaining three
                // are rewritten, overwriting the file.
                lstTmp.RemoveRange(0, 10);
                if (lstTmp.Count > 0)
                {
                    StreamWriter sw = new StreamWriter(GetRecordFilePath(), false);
                    foreach (string info in lstTmp)
                    {
                        sw.WriteLine(info);
                    }
                    sw.Close();
                }
            }
        }

        //上传信息到服务器
        public void SendRecordToServer()
        {
            // Uploading is only attempted while online.
            if (RemoteManager.GetInstance().OffLine) return;

            List<string> lstTmp = getReocrdList();
            if (lstTmp.Count > 0)
            {
                if (lstTmp.Count > 10)
                {
                    // Only the oldest ten are sent. With 25 records, entries 0 to 9 go out and the
                    // rest wait for later uploads.
                    lstTmp.RemoveRange(10, lstTmp.Count - 10);
                }

                NetManager.GetInstance().SendToSeverMainProtcol((int)serverMainProtocol.C2S_SECTION_BATTLE_REPORT, lstTmp);
            }
        }
    }
}
