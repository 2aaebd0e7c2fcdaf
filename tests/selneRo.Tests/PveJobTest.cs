using System.Collections.Generic;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class PveJobTest
    {
        const int Combat = 77;

        // 19/75: a level against the computer (combat id, map, two teams: the player in team 1, the computer in team 2)
        static void LevelOpens()
        {
            HallPackets.Deliver(19, 75, s =>
            {
                s.WriteInt(Combat); s.WriteInt(1); s.WriteByte(2);
                s.WriteByte(1); s.WriteByte(1);
                s.WriteInt(TSingleton<UserData>.GetInstance().charId); s.WriteShort(1); s.WriteInt(0); s.WriteFixedString("Pveplayer", 32); s.WriteInt(0);
                s.WriteByte(2); s.WriteByte(1);
                s.WriteInt(-1); s.WriteShort(1); s.WriteInt(0); s.WriteFixedString("Computer", 32); s.WriteInt(0);
            });
        }

        // The hall's "Versus the computer" mode is a PVE battle; the server's level start (19/75) sets the combat,
        // puts the player in team 1 and the computer in team 2, and opens the hero select.
        [Fact]
        public void LevelStartOpensTheHeroSelectWithTheComputerAsEnemy()
        {
            CombatDataRemoteManager combat = TSingleton<CombatDataRemoteManager>.GetInstance();
            combat.MapMode = CombatMapMode.CMM_PVE;
            Assert.Equal(CombatModel.PVE, combat.comBatModel);
            Assert.Equal(RemoteCombatMode.PVEMATCH, combat.RemoteMode);

            List<object> states = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.GameState_ChangeState, LevelOpens);

            Assert.Contains((object)GameState.GameState_SeleteHero, states);
            Assert.Equal(Combat, combat.combatId);
            Assert.Equal(1, TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID);
            CombatTeamInfo computer;
            Assert.True(combat.GetTeamInfo(2, out computer));
            Assert.Equal(-1, computer.teamCharList[0].charId);
        }

        // The level's clock: when it runs out the team with the higher score wins and the client reports the level
        // (19/23: combat id, 1 won / 2 lost); an even score has no winner and is reported lost.
        [Fact]
        public void TimeOutGivesTheLevelToTheHigherScore()
        {
            TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CMM_PVE;
            LevelOpens();
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            TeamStatics player, computer;
            level.GetTeamStatics(1, out player);
            level.GetTeamStatics(2, out computer);

            Assert.Equal(1, TimeOut(player, 300, computer, 100));
            Assert.Equal(1, level.WinTeam.Value);
            Assert.Equal(2, TimeOut(player, 100, computer, 100));
            Assert.Equal(0, level.WinTeam.Value);
            Assert.Equal(2, TimeOut(player, 0, computer, 300));
            Assert.Equal(2, level.WinTeam.Value);

            player.m_Srore.Value = 0;
            computer.m_Srore.Value = 0;
            level.WinTeam.Value = 0;
            level.m_BattleTime.ValueInt = 300;
        }

        // the win flag the client reports when the level's clock runs out with these scores
        static int TimeOut(TeamStatics player, int playerScore, TeamStatics computer, int computerScore)
        {
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            player.m_Srore.Value = playerScore;
            computer.m_Srore.Value = computerScore;
            level.m_BattleTime.ValueInt = 10;
            GameObject go = new GameObject("GameController");
            go.AddComponent<GameStrategyPVE>();
            try
            {
                List<BaseStructRev> sent = HallWire.Sent(() => level.m_BattleTime.ValueInt = -1);
                BaseStructRev end = sent.Find(p => p.mCommand == 19 && p.mSubCommand == 23);
                Assert.NotNull(end);
                Assert.Equal(Combat, end.ReadInt());
                return end.ReadInt();
            }
            finally
            {
                Object.DestroyImmediate(go);
                level.m_BattleStarted.Value = false;
            }
        }
    }
}
