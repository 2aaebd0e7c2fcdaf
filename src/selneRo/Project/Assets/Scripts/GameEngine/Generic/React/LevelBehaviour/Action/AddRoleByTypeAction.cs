/*
 * Level-script node that asks DynamicCharactorMgr for a role id based on a role type, a base id
 * and the elapsed combat time, then spawns that role. In CCM_ZHANQU mode it sets the current HP of
 * each team-2 spawn to a fixed amount. It yields Failure and disables itself on a null spawn, and
 * yields Success otherwise.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using static xGameData.Charactor.CharactorDataDefine;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{
	[global::React.xReactNode("通过角色类型添加角色行为")]
	[global::React.ReactNode]
	public class AddRoleByTypeAction : global::React.LevelNode
	{
		[global::React.ReactVar("基础RoleID")]
		public int			BasicRoleID = 0;

		[global::React.ReactVar("重生点索引")]
		public int			RespawnPosistion = 0;

		[global::React.ReactVar("出生点索引")]
		public int			SpawnPosistion = 0;

		[global::React.ReactVar("队伍ID")]
		public int			TeamID = 0;

		[global::React.ReactVar("路线")]
		public int			Way = 0;

		/// <summary>
		/// Unlike the other fields, this one has no ReactVar attribute; it defaults to EART_SOLDIER
		/// and is passed to GetAddRoleID.
		/// </summary>
		public EACTORROLETYPE RoleType = EACTORROLETYPE.EART_SOLDIER;

		public override IEnumerator<global::React.NodeResult> NodeTask()
		{
			int RoleID = 0;

			// Elapsed combat time is truncated to whole seconds: with Time.time at 125.7 and a
			// start time of 5.2, GetAddRoleID receives 120.
			RoleID = DynamicCharactorMgr.GetInstance().GetAddRoleID(RoleType, BasicRoleID, (int)(UnityEngine.Time.time - CombatDataRemoteManager.GetInstance().combatStarteTime));
			
			DynamicCharactor CharactorInstance = CharactorHelper.AddRole(RoleID, RespawnPosistion, SpawnPosistion, TeamID, Way);
			if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.CCM_ZHANQU && CharactorInstance != null && CharactorInstance.TeamID == 2)
			{
				int hp = 0;
				// The HP is replaced outright rather than scaled: soldiers get 460 and every other
				// type gets 80.
				if (CharactorInstance.staticData.RoleType == EACTORROLETYPE.EART_SOLDIER)
				{
					hp = 460;
				}
				else
				{
					hp = 80;
				}

				CharactorInstance.DynamicData.ModifyCurrentValue((int)xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData.DynamicCharactorEnum.FIGHTING_ATTRI_MY_HP, hp);
			}
			if (CharactorInstance == null)
			{
				enabled = false;
				yield return global::React.NodeResult.Failure;
				yield break;
			}
			yield return global::React.NodeResult.Success;
		}

		public override string ToString()
		{
			return string.Format("[Action]TYpe为{0}的角色出生于{1}号出生点,在{2}号出生点复活", RoleType, SpawnPosistion, RespawnPosistion);
		}
	}
}
