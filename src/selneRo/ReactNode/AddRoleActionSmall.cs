/*
 * Level-script node that spawns a fixed role id through the AddRole overload that takes respawn,
 * spawn and destination points plus a team. It yields Failure and disables itself when the spawn
 * returns null, and yields Success otherwise.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using React;

namespace selneRo.ReactNode
{
	[React.xReactNode("添加角色行为(小)")]
	[React.ReactNode]
	public class AddRoleActionSmall : React.LevelNode
	{
		[React.ReactVar("角色ID")]
		public int RoleID = 0;

		[React.ReactVar("重生点索引")]
		public int RespawnPosistion = 0;

		[React.ReactVar("出生点索引")]
		public int SpawnPosistion = 0;

		[React.ReactVar("目标点索引")]
		public int DestPosistion = 0;

		[React.ReactVar("队伍ID")]
		public int TeamID = 0;

		public override IEnumerator<React.NodeResult> NodeTask()
		{
			// The destination point is passed in the fourth argument; this overload takes no route
			// argument.
			DynamicCharactor CharactorInstance = CharactorHelper.AddRole(RoleID, RespawnPosistion, SpawnPosistion, DestPosistion, TeamID);
			if (CharactorInstance == null)
			{
				enabled = false;
				yield return NodeResult.Failure;
				yield break;
			}

			yield return NodeResult.Success;
		}

		public override string ToString()
		{
			return string.Format("[Action]ID为{0}的角色出生于{1}号出生点,在{2}号出生点复活", RoleID, SpawnPosistion, RespawnPosistion);
		}
	}
}
