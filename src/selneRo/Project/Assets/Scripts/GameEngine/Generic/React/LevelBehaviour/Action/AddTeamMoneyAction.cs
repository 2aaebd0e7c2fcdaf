/*
 * Level-script node that adds a fixed amount of battle money to each hero of a team. For every
 * hero it updates the live attribute and the per-player statistics. For heroes outside the local
 * player's team it also reports the change to the server. When the team is the player's own, it
 * adds the money to the current combat report and then yields Success.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using UnityEngine;
using static xGameData.Charactor.CharactorDataDefine;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{
	[global::React.ReactNode]
	[global::React.xReactNode("增加队伍金钱")]
	public class AddTeamMoneyAction : global::React.LevelNode
	{
		[global::React.ReactVar("队伍ID")]
		public int TeamID = 0;
		[global::React.ReactVar("增加金额")]
		public int MoneyAdded = 0;

		/// <summary>
		/// Reused buffer that the team filter fills; it is cleared after the loop so it is empty
		/// between runs.
		/// </summary>
		List<DynamicCharactor> m_tempList = new List<DynamicCharactor>();
		public override IEnumerator<global::React.NodeResult> NodeTask()
		{
			// Collects the heroes of TeamID; an empty result skips the loop and leaves only the
			// report update.
			DynamicCharactorMgr.GetInstance().getTypeActorByFilter_Team(m_tempList, TeamID, EACTORROLETYPE.EART_HERO);

			int iIndex = 0;
			while (iIndex < m_tempList.Count)
			{
				DynamicCharactor pActor = m_tempList[iIndex];
				// Applied as a delta through the callback, so a negative MoneyAdded subtracts: 500
				// current plus -100 gives 400.
				pActor.DynamicData.ModifyCurrentValue((int)xGameData.Charactor.ConcreteCharactor.DynamicCharactor.DynamicCharactorData.DynamicCharactorEnum.FIGHTING_ATTRI_BATTLE_MONEY,
					(int curValue) => { return curValue + MoneyAdded; });

				PlayerStatics ps = LevelInfoManager.GetInstance().GetPlayerStatics(pActor.InstanceID);
				if (null != ps)
				{
					// Statistics are updated only for actors that have a PlayerStatics entry;
					// actors without one still get the attribute change.
					ps.BattleMoney.Value += MoneyAdded;
				}

				// The server message carries the instance id and the delta, and is sent only for
				// heroes not on PlayerTeamID.
				if (pActor.staticData.RoleType == EACTORROLETYPE.EART_HERO && pActor.TeamID != LevelInfoManager.GetInstance().PlayerTeamID)
				{
					RemoteScript.NetManager.GetInstance().SendToServerCombatProtcol((short)xGameData.RemoteServerEvents.SEI_CS_ChangeData, new object[] { pActor.InstanceID, MoneyAdded }, LevelInfoManager.GetInstance().PlayerTeamID, 1);
				}

				iIndex++;
			}

			m_tempList.Clear();

			// The report is changed only for the local player's team, and only when a report
			// exists.
			if (TeamID == LevelInfoManager.GetInstance().PlayerTeamID)
			{
				if (null != LevelInfoManager.GetInstance().CurrentCombatReporterData)
				{
					LevelInfoManager.GetInstance().CurrentCombatReporterData.ModifyValue(3, (int iCurrentMoney) => { return iCurrentMoney + MoneyAdded; });
				}
			}
			yield return global::React.NodeResult.Success;
		}

		public override string ToString()
		{
			return string.Format("[Action]为队伍{0}增加{1}金钱", TeamID, MoneyAdded);
		}
	}
}
