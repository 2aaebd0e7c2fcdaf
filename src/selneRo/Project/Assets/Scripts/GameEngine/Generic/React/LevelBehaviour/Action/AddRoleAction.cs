/*
 * Level-script node that spawns a fixed role id at configured points, then in CCM_ZHANQU map mode
 * cuts the current HP of every non-soldier spawned on team 2. It yields Failure and disables
 * itself when the spawn returns null, and yields Success otherwise.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using UnityEngine;
using static xGameData.Charactor.CharactorDataDefine;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{
	[global::React.ReactNode]
	[global::React.xReactNode("添加角色行为")]
	public class AddRoleAction: global::React.LevelNode
	{
		[global::React.ReactVar("角色ID")]
		public int			RoleID = 0;

		[global::React.ReactVar("重生点索引")]
		public int			RespawnPosistion = 0;
		
		[global::React.ReactVar("出生点索引")]
		public int			SpawnPosistion   = 0;

		[global::React.ReactVar("队伍ID")]
		public int			TeamID = 0;
		
		[global::React.ReactVar("路线")]
		public int			Way = 0;

		public override IEnumerator<global::React.NodeResult> NodeTask()
		{
            // The spawn happens first so the HP adjustment below can read the new instance's
            // values.
            var CharactorInstance = CharactorHelper.AddRole(RoleID, RespawnPosistion, SpawnPosistion, TeamID, Way);
            // BEGIN 战区演武炮塔血量修改
            if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.CCM_ZHANQU && CharactorInstance != null && CharactorInstance.TeamID == 2)
            {
                int myHp = 1;
                CharactorInstance.DynamicData.GetValue((int)xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData.DynamicCharactorEnum.FIGHTING_ATTRI_MY_HP, out myHp);
                // Non-soldiers keep 15% of their HP, truncated: 2000 becomes 300, and 7 becomes 1
                // (7 × 0.15 = 1.05). Soldiers have their unchanged value written back.
                if(CharactorInstance.staticData.RoleType != EACTORROLETYPE.EART_SOLDIER)
                {
					myHp = (int) (myHp*0.15f);
                }
                CharactorInstance.DynamicData.ModifyCurrentValue((int)xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData.DynamicCharactorEnum.FIGHTING_ATTRI_MY_HP, myHp);
            }
            // END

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
			return string.Format("[Action]ID为{0}的角色出生于{1}号出生点,在{2}号出生点复活", RoleID, SpawnPosistion, RespawnPosistion);
		}
	}
}
