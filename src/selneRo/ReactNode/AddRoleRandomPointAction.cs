/*
 * Level-script node that spawns a fixed role id at a point picked at random from up to four
 * configured spawn indices. Only positive indices are candidates, and the chosen one is used for
 * every position argument. With no candidates, or when the spawn returns null, it yields Failure;
 * otherwise it yields Success.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using UnityEngine;
using React;

namespace selneRo.ReactNode
{
	[React.xReactNode("添加角色行为(随机出生)")]
	[React.ReactNode]
	public class AddRoleRandomPointAction : React.LevelNode
	{
		[React.ReactVar("角色ID")]
		public int RoleID = 0;

		[React.ReactVar("出生点1索引")]
		public int SpawnPosistion1 = 0;

		[React.ReactVar("出生点2索引")]
		public int SpawnPosistion2 = 0;

		[React.ReactVar("出生点3索引")]
		public int SpawnPosistion3 = 0;

		[React.ReactVar("出生点4索引")]
		public int SpawnPosistion4 = 0;

		[React.ReactVar("队伍ID")]
		public int TeamID = 0;

		public override IEnumerator<React.NodeResult> NodeTask()
		{
			// Zero or negative indices are excluded, and duplicates each add an entry, which
			// weights the random pick toward them.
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
				// Random.Range with ints excludes its maximum, so every candidate can be picked
				// and no index goes past the end.
				int index = UnityEngine.Random.Range(0, spawnList.Count);
				var CharactorInstance = CharactorHelper.AddRole(RoleID, spawnList[index], spawnList[index], spawnList[index], TeamID);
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
				// An empty candidate list yields Failure but leaves the node enabled, unlike a
				// failed spawn.
				yield return NodeResult.Failure;
			}
		}

		public override string ToString()
		{
			return string.Format("[Action]ID为{0}的角色出生于随机出生点", RoleID);
		}
	}
}
