/*
 * Level-script nodes that drive battle setup state held in LevelInfoManager. The first raises a
 * countdown-start event, updates the remaining whole seconds each tick, then zeroes the value,
 * raises the end event and disables itself. The second stores a load-progress value and sends it
 * to the server with the player's team id. The third sets the battle duration.
 */
using System;
using System.Collections.Generic;
using React;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameEngine.Generic.React.LevelBehaviour.Action
{
	[global::React.ReactNode]
	[xReactNode("设置并进行准备倒计时")]
	public class SetAndStartReadyCountDown : LevelNode
	{
		[ReactVar("准备倒计时时长")]
		public int CountDown = 0;
		/// <summary>
		/// Set at the start of each run, so a rerun counts down from the full length again.
		/// </summary>
		float m_fStartTime = 0.0f;
		public override IEnumerator<NodeResult> NodeTask()
		{
			LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_START_COUNT_DOWN, null, null);
			m_fStartTime = UnityEngine.Time.time;
			// Continues while elapsed time is at most CountDown. With CountDown 3 and 0.4 s
			// elapsed, the remainder is 2.6 and 2 is shown; a negative CountDown skips the loop.
			while(CountDown >= (UnityEngine.Time.time - m_fStartTime))
			{
				float fTempTime = CountDown - (UnityEngine.Time.time - m_fStartTime);
				LevelInfoManager.GetInstance().m_BattleStartCountDownTime.Value = (int)fTempTime;
				yield return NodeResult.Continue;
			}
			// The last value shown in the loop can be above 0 because of truncation, so 0 is
			// written explicitly before the end event.
			LevelInfoManager.GetInstance().m_BattleStartCountDownTime.Value = 0;

			LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_START_COUNT_DOWN_END, null, null);
			// Disabled after one full countdown, alongside the Success result.
			enabled = false;
			yield return NodeResult.Success;
		}

		public override string ToString()
		{
			return string.Format("[Action]设置游戏准备倒计时为{0}秒，并开始倒计时", CountDown);
		}
	}


    [global::React.ReactNode]
    [xReactNode("设置加载进度")]
    public class SetBattleInitRateAction : LevelNode
    {
        [ReactVar("进度")]
        public int Progress = 0;

		public override IEnumerator<NodeResult> NodeTask()
        {
			LevelInfoManager.GetInstance().m_BattleInitRate.Value = Progress;
			// The server receives PlayerTeamID and Progress; PlayerTeamID is also the routing
			// argument.
			RemoteScript.NetManager.GetInstance().SendToServerCombatProtcol((short)xGameData.RemoteServerEvents.SEI_CS_SendBattleLoadProgress, new object[] { LevelInfoManager.GetInstance().PlayerTeamID, Progress }, LevelInfoManager.GetInstance().PlayerTeamID, 1);

			yield return NodeResult.Success;
        }

		public override string ToString()
		{
			return string.Format("[Action]设置战场加载进度为{0}", Progress);
		}
    }

    [global::React.ReactNode]
    [xReactNode("设置游戏时长")]
    public class SetBattleTimeAction : LevelNode
    {
        [ReactVar("战斗时长")]
        public int Time = 60 * 10;

		public override IEnumerator<NodeResult> NodeTask()
        {
			LevelInfoManager.GetInstance().m_BattleTime.ValueInt = Time;

			yield return NodeResult.Success;
        }

		public override string ToString()
		{
			return string.Format("[Action]设置战斗时长为{0}", Time);
		}
    }
}
