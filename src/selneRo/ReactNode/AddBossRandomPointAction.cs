/*
 * Level-script node that spawns a team's boss at a random point chosen from up to four configured
 * spawn points. Only positive indices are candidates. The role id comes from the team's first
 * combat hero, and the AI resource name is trimmed and passed to AddRole. With no candidates, or
 * when the spawn returns null, it yields Failure; otherwise it yields Success.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using UnityEngine;
using React;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;

namespace selneRo.ReactNode
{
	[React.xReactNode("添加BOSS行为(随机出生)")]
	[React.ReactNode]
	public class AddBossRandomPointAction : React.LevelNode
	{
		/// <summary>
		/// Not read by NodeTask; the role id comes from the team info instead.
		/// </summary>
		[React.ReactVar("英雄索引")]
		public int			PlayerUserIndex = 0;

		[React.ReactVar("出生点1索引")]
		public int			SpawnPosistion1 = 0;

		[React.ReactVar("出生点2索引")]
		public int			SpawnPosistion2 = 0;

		[React.ReactVar("出生点3索引")]
		public int			SpawnPosistion3 = 0;

		[React.ReactVar("出生点4索引")]
		public int			SpawnPosistion4 = 0;
		
		[React.ReactVar("队伍ID")]
		public int			TeamID          = 0;

		[React.ReactVar("AI")]
		public string AIRes = string.Empty;

		public override IEnumerator<React.NodeResult> NodeTask()
		{
			// Rebuilt on each run. Zero or negative indices are left out, and repeated indices
			// each add an entry, which raises their chance of being picked.
			List<int> spawnList = new List<int>();

			if (SpawnPosistion1 > 0)
			{
				spawnList.Add(SpawnPosistion1);
			}

			if (SpawnPosistion2 > 0)
			{
				spawnList.Add(SpawnPosistion2);
			}

			if (SpawnPosistion3 > 0)
			{
				spawnList.Add(SpawnPosistion3);
			}

			if (SpawnPosistion4 > 0)
			{
				spawnList.Add(SpawnPosistion4);
			}

			if (spawnList.Count > 0)
			{
				// The integer overload excludes the maximum, so with three candidates index is 0,
				// 1 or 2.
				int index = UnityEngine.Random.Range(0, spawnList.Count);

				int iRoleID = 0;
				CombatTeamInfo pTeamInfo;
				// If the team info is missing, empty, or has a null combatHero, the id stays 0 and
				// is still passed to AddRole.
				if (xGameUtility.TSingleton<CombatDataRemoteManager>.GetInstance().GetTeamInfo(TeamID, out pTeamInfo) && pTeamInfo.teamCharList.Count > 0 && null != pTeamInfo.teamCharList[0].combatHero)
				{
					iRoleID = pTeamInfo.teamCharList[0].combatHero.hero_id;
				}

				// The chosen point is passed for all three position arguments.
				DynamicCharactor CharactorInstance = CharactorHelper.AddRole(iRoleID, spawnList[index], spawnList[index], spawnList[index], TeamID, AIRes.Trim());
				if (CharactorInstance == null)
				{
					enabled = false;
					yield return NodeResult.Failure;
					yield break;
				}

				yield return NodeResult.Success;
			}
			else
			{
				// Unlike the null-spawn case, this path does not disable the node.
				yield return NodeResult.Failure;
			}
		}

		public override string ToString()
		{
			return string.Format("[Action]Boss出生于随机出生点");
		}
	}
}
