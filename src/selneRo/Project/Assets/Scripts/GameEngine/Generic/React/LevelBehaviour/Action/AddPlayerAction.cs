/*
 * Level-script node that spawns one role for a team and, when it is a hero, records it as an ally
 * or enemy instance of the local player. NodeTask first takes the role id from the team's first
 * combat hero, but only while PlayerNumberMode is at most CPNM_ONE. If that gives no id, it falls
 * back to the teaching system's hero arrays, indexed by PlayerUserIndex. It then loads hero level
 * data, calls CharactorHelper.AddRole and yields a single Failure or Success.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using UnityEngine;
using xGameUtility;
using static xGameData.Charactor.CharactorDataDefine;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{
	[global::React.ReactNode]
	[global::React.xReactNode("添加英雄行为")]
	public class AddPlayerAction: global::React.LevelNode
	{
		/// <summary>
		/// Read only on the fallback path, as an index into HeroPlayerIdArr for team 1 or
		/// HeroEnemyIdArr for team 2, so it must lie inside the array used.
		/// </summary>
		[global::React.ReactVar("英雄索引")]
		public int			PlayerUserIndex = 0;

		[global::React.ReactVar("出生点索引")]
		public int			SpawnPosition = 0;

		[global::React.ReactVar("重生点索引")]
		public int			RespawnPosistion = 0;
		
		[global::React.ReactVar("队伍ID")]
		public int			TeamID = 0;
		
		[global::React.ReactVar("路线")]
		public int			Way = 0;

		public override IEnumerator<global::React.NodeResult> NodeTask()
		{
			// Zero means no id has been found yet. For a team other than 1 or 2 with no remote
			// hero it stays 0 and is passed to AddRole unchanged.
			int iRoleID = 0;
			CombatTeamInfo pTeamInfo;
			// Remote team data counts only when PlayerNumberMode is at most CPNM_ONE and
			// GetTeamInfo succeeds; an empty team list or a null combatHero also leaves the id at
			// 0.
			if (CombatDataRemoteManager.GetInstance().PlayerNumberMode <= CombatPlayerNumberMode.CPNM_ONE && xGameUtility.TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(TeamID, out pTeamInfo))
			{
                if (pTeamInfo.teamCharList.Count > 0 && null != pTeamInfo.teamCharList[0].combatHero)
                {
                    iRoleID = pTeamInfo.teamCharList[0].combatHero.hero_id;
                }
			}

			if (iRoleID == 0)
			{
			
				if (TeamID == 1)
				{
					iRoleID = selneRo.GameLogic.BattleTeachSystem.BattleTeachSys.GetInstance().HeroPlayerIdArr[PlayerUserIndex];
				}
				else if (TeamID == 2)
				{
					iRoleID = selneRo.GameLogic.BattleTeachSystem.BattleTeachSys.GetInstance().HeroEnemyIdArr[PlayerUserIndex];
				}
			}

			DevDebug.LogError(string.Format("Load Player {0}", iRoleID));

			DynamicCharactorData roleData = xGameUtility.TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(iRoleID);
			if (roleData != null)
			{
				// Hero level data is loaded before AddRole, so it is in place when the role is
				// created; non-hero ids and ids without data skip this step.
				if (roleData.RoleType == EACTORROLETYPE.EART_HERO)
				{
					xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.Actor.ActorLevelDataManager>.GetInstance()
						.LoadHerolLevel(iRoleID, false);
				}
			}

			DynamicCharactor CharactorInstance = CharactorHelper.AddRole(iRoleID, RespawnPosistion, SpawnPosition, TeamID, Way);
			if (CharactorInstance == null)
			{
				// A failed spawn disables the node before it reports Failure.
				enabled = false;
				yield return global::React.NodeResult.Failure;
				yield break;
			}

			// Only heroes are recorded, and only when TeamID matches PlayerTeamID or EnmyTeamID; a
			// hero of any other team is spawned but not recorded.
			if (CharactorInstance.staticData.RoleType == EACTORROLETYPE.EART_HERO)
			{
				if (LevelInfoManager.GetInstance().PlayerTeamID == TeamID)
				{
					LevelInfoManager.GetInstance().AddMyPartnerInstance(CharactorInstance.InstanceID);
				}
				else if (LevelInfoManager.GetInstance().EnmyTeamID == TeamID)
				{
					LevelInfoManager.GetInstance().AddEnemyPartnerInstance(CharactorInstance.InstanceID);
				}
			}

			yield return global::React.NodeResult.Success;
		}

		public override string ToString()
		{
			return string.Format("[Action]索引为{0}的英雄出生于{1}号出生点，重生于{2}号出生点", PlayerUserIndex, SpawnPosition, RespawnPosistion);
		}
	}
}
