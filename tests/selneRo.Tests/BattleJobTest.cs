/*
 * Drives the end of a battle through packets and UI. The first test raises a state change to
 * battle, then feeds a winning-team message (50/39) and a result message (50/62) through
 * HallPackets, and catches the report the level event manager passes to its
 * ELE_SERVER_NOTIFY_COMBAT_REPORTER listener. The second fills the reward panel's Center2 part
 * directly and reads its gold label. Each test undoes its changes in finally: the listener is
 * removed, the state is switched back to the one found, WinTeam is reset and the panel is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using PlayerUIManager;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.CombatReporter;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.UIScript;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class BattleJobTest
    {
        // the end of a PVP battle as the combat server sends it: 50/39 names the winning team, 50/62 the result; the
        // level then hands the end screens (BattleViewManager.OnCombatEndReport) the report: won, the gold, the honor
        [Fact]
        public void CombatEndAndResultGiveTheEndScreenTheReport()
        {
            GameStateMgr states = TSingleton<GameStateMgr>.GetInstance();
            // Saved so the finally block can raise the change from battle back to it.
            GameState before = states.CurrentState;
            CombatReporterData report = null;
            // The handler keeps only an argument that is a CombatReporterData; any other argument
            // leaves report null, and the NotNull check fails.
            EventHandler<EventArgs> onReport = (s, e) => report = e as CombatReporterData;
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_SERVER_NOTIFY_COMBAT_REPORTER, onReport);
            try
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OnGameStateChanged,
                    new GameStateChangeParam { lastStateType = before, nextStateType = GameState.GameState_Battle });

                // The single byte, 1, is what WinTeam holds afterward.
                HallPackets.Deliver(50, 39, s => s.WriteByte(1));
                Assert.Equal(1, TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value);

                HallPackets.Deliver(50, 62, s =>
                {
                    // The third int, 151, comes back as report value 1002, the gold.
                    s.WriteInt(1); s.WriteInt(0); s.WriteInt(151); s.WriteInt(0); s.WriteInt(1); s.WriteByte(1); s.WriteShort(1);
                    // The third int here, 10, comes back as report value 1010, the honor.
                    s.WriteInt(0); s.WriteInt(0); s.WriteInt(10); s.WriteInt(0); s.WriteInt(0); s.WriteInt(0);
                    s.WriteShort(0);
                    // The entry written with 10001 and 175 is the one whose battleMoney the last
                    // assert reads under key 10001.
                    s.WriteShort(1); s.WriteInt(10001); s.WriteInt(175); s.WriteShort(0); s.WriteShort(0); s.WriteShort(0); s.WriteShort(1);
                    // The 136 in this line comes back as report value 11, the battle seconds.
                    s.WriteByte(0); s.WriteByte(0); s.WriteInt(0); s.WriteInt(0); s.WriteInt(0); s.WriteInt(0); s.WriteInt(1200); s.WriteInt(136); s.WriteInt(0);
                    s.WriteByte(0); s.WriteInt(0); s.WriteFloat(1f); s.WriteByte(0); s.WriteFloat(1f);
                    s.WriteInt(0); s.WriteInt(10001); s.WriteInt(0); s.WriteInt(0); s.WriteInt(0); s.WriteByte(0);
                });

                Assert.NotNull(report);
                Assert.Equal(1, report.GetValue(1007));     // won
                Assert.Equal(151, report.GetValue(1002));   // gold
                Assert.Equal(10, report.GetValue(1010));    // honor
                Assert.Equal(136, report.GetValue(11));     // battle seconds
                Assert.Equal(175, report.DicBattleEndData[10001].battleMoney);
            }
            finally
            {
                // Setup is undone in order: the listener, then the state change back to the saved
                // state, then WinTeam.
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_SERVER_NOTIFY_COMBAT_REPORTER, onReport);
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.OnGameStateChanged,
                    new GameStateChangeParam { lastStateType = GameState.GameState_Battle, nextStateType = before });
                // The 50/39 message set WinTeam to 1; 0 is written back here.
                TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value = 0;
            }
        }

        // a won battle with base gold, first-win gold and promise gold together: the reward screen's bonus line shows all three
        [Fact]
        public void RewardScreenShowsGoldFirstWinAndPromiseGold()
        {
            BattleEndRewardPanel reward = UIManager.Instance.GetPanel<BattleEndRewardPanel>(UIDefine.BattleEndRewardPrefab);
            try
            {
                Transform center = reward.transform.Find("Content/Center2");
                // The label below reads 100+30+20, so the fifth argument is shown first, then the
                // third and the fourth.
                center.GetComponent<BattleEndRewardType>().UpdateRewardInfo(true, false, 30, 20, 100, new Dictionary<int, int>());
                Assert.Equal("100+30+20", center.Find("RewardGold/Num3").GetComponent<UILabel>().text);
            }
            finally
            {
                // Destroys the panel's whole GameObject, not only the component GetPanel returned.
                UnityEngine.Object.DestroyImmediate(reward.gameObject);
            }
        }
    }
}
