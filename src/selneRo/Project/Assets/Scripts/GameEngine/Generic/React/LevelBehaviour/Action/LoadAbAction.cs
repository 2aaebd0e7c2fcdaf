/*
 * Battle-start nodes that fill the shared battle preload task with asset-bundle data and wait
 * until its main phase finishes. The standard variant waits for the combat UI, then adds CCM_GOLD
 * preload entries, both teams' data and common data. The tutorial variant uses CCM_TEACHING
 * entries and common data only, does not wait for the UI, and logs the elapsed time. When FS.IS_AB
 * is false, neither variant loads anything and both yield Success at once.
 */
using System.Collections;
using System.Collections.Generic;

using React;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using AbMgr;
using selneRo.GameLogic.Others.Precache;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{

    [global::React.ReactNode]
    [xReactNode("添加导入英雄ab资源")]
    public class LoadAbAction : LevelNode
    {
        public LoadAbAction()
        {
        }

        /// <summary>
        /// Fills the task in this order: map heroes, then teams 1 and 2, then common data. A team
        /// whose info cannot be fetched is skipped without an error.
        /// </summary>
        private void setPreLoadData(AbResLoadTask pTask)
        {
            List<MapPreResDataMgr.MapPreResData> lstPreresData = MapPreResDataMgr.GetInstance().GetData(CombatMapMode.CCM_GOLD);
            for (int i = 0; i < lstPreresData.Count; ++i)
            {
                PrecacheHelper.setPreLoadDataHero(pTask, lstPreresData[i].ResId);
            }
				
            CombatTeamInfo pTeamInfo;
            for (int team = 1; team <= 2; ++team)
            {
                if (CombatDataRemoteManager.GetInstance().GetTeamInfo(team, out pTeamInfo))
                {
                    PrecacheHelper.setPreLoadDataTeam(pTask, pTeamInfo);
                }
            }

            PrecacheHelper.setPreLoadDataCommon(pTask);
        }

        public override IEnumerator<NodeResult> NodeTask()
        {
            // 等战斗场景加载好
            while (!CombatDataRemoteManager.GetInstance().CombatUILoadComplete)
            {
                yield return NodeResult.Continue;
            }
			if(FS.IS_AB)
			{
				// The task object is owned by AbResMgr and shared; its data must be set before
				// beginPreLoad is called.
				AbResLoadTask pTask = AbResMgr.Instance().m_BattlePreLoadTask;
            
				setPreLoadData(pTask);

				pTask.beginPreLoad();
				// Polls _mainFinished once per tick; if it never becomes true, the node keeps
				// returning Continue.
				while (!pTask._mainFinished)
				{
					yield return NodeResult.Continue;
				}
			}
            
            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action]将角色id对应ab资源导入游戏");
        }
    }


    [global::React.ReactNode]
    [xReactNode("添加导入英雄ab资源(教程)")]
    public class LoadAbActionTutorial : LevelNode
    {
        public LoadAbActionTutorial()
        {
        }

        /// <summary>
        /// Unlike the standard variant, adds no per-team data: only the CCM_TEACHING map entries
        /// and the common data.
        /// </summary>
        private void setPreLoadData(AbResLoadTask pTask)
        {
            List<MapPreResDataMgr.MapPreResData> lstPreresData = MapPreResDataMgr.GetInstance().GetData(CombatMapMode.CCM_TEACHING);
            for (int i = 0; i < lstPreresData.Count; ++i)
            {
                PrecacheHelper.setPreLoadDataHero(pTask, lstPreresData[i].ResId);
            }

            PrecacheHelper.setPreLoadDataCommon(pTask);
        }

        public override IEnumerator<NodeResult> NodeTask()
        {
			if(FS.IS_AB)
			{
				// Recorded only so the log below can report the loading time in seconds.
				float timeStart = Time.time;
				AbResLoadTask pTask = AbResMgr.Instance().m_BattlePreLoadTask;

				setPreLoadData(pTask);

				pTask.beginPreLoad();
				while (!pTask._mainFinished)
				{
					yield return NodeResult.Continue;
				}
				DevDebug.Log("pve load all ab use time:" + (Time.time - timeStart));
			}
            

            yield return NodeResult.Success;
        }

        public override string ToString()
        {
            return string.Format("[Action]将角色id对应ab资源导入游戏");
        }
    }
}
