using System.Collections.Generic;
using PlayerUIManager;
using selneRo.DataManager;
using selneRo.GameLogic.UILogic.GameHallLogic;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript;
using selneRo.Project.UIScript;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class TutorialJobTest
    {
        // The new player's tutorial choice: "Skip" closes the choice, tells the game server the first-login guide is
        // over (1/14) and marks the course finished.
        [Fact]
        public void SkippingTheTutorialEndsTheFirstLoginGuide()
        {
            LoginProcessData login = TSingleton<UserData>.GetInstance().LoginData;
            PlayerChoicePanel choice = UIManager.Instance.GetPanel<PlayerChoicePanel>(UIDefine.NewPlayerChoicePrefab);
            choice.Show();
            TSingleton<SeverMessageDelegate>.GetInstance();
            try
            {
                List<BaseStructRev> sent = HallWire.Sent(() => NGUIInput.Click(choice.transform.Find("Animation/Button_Skip").gameObject));

                Assert.Contains(sent, p => p.mCommand == 1 && p.mSubCommand == 14);
                Assert.True(login.HasFinishedNewPlayerCourse);
                Assert.False(choice.IsShow);
            }
            finally
            {
                TSingleton<SeverMessageDelegate>.GetInstance().Dispose();
                TSingleton<SeverMessageDelegate>.Destory();
                login.HasFinishedNewPlayerCourse = false;
                UIManager.Instance.RemovePanel(UIDefine.NewPlayerChoicePrefab);
            }
        }

        // The guide's step from the character info snaps to the start of its stage; the guide ends at step 950,
        // and each stage leads to the next.
        [Fact]
        public void GuideStepSnapsToItsStageAndEndsAtTheLast()
        {
            NewComerSystem guide = TSingleton<NewComerSystem>.GetInstance();
            int step = guide.CurStep;
            try
            {
                guide.InitNewComerSetp(456);
                Assert.Equal(400, guide.CurStep);
                Assert.False(guide.TeachIsEnd);
                Assert.Equal(500, guide.GetNextStep());

                guide.InitNewComerSetp(120);
                Assert.Equal(300, guide.GetNextStep());

                // the gem stage (700) leads on to 800
                guide.InitNewComerSetp(750);
                Assert.Equal(700, guide.CurStep);
                Assert.False(guide.TeachIsEnd);
                Assert.Equal(800, guide.GetNextStep());

                guide.InitNewComerSetp(960);
                Assert.Equal(950, guide.CurStep);
                Assert.True(guide.TeachIsEnd);
            }
            finally
            {
                guide.CurStep = step;
            }
        }

        // The teach buttons' map mode (ModePanel: PVE4; the tutorial choice and ModePanel1: None) is the tutorial's:
        // the teach level runs on the client (GameStrategyPVE), and its end is the player's and closes the teach
        // level (TeachLevelEnd) without reporting a level to the server (no 19/23).
        [Fact]
        public void TeachLevelRunsOnTheClientAndItsEndIsThePlayers()
        {
            CombatDataRemoteManager combat = TSingleton<CombatDataRemoteManager>.GetInstance();
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            foreach (CombatMapMode teach in new[] { CombatMapMode.PVE4, CombatMapMode.None })
            {
                combat.MapMode = teach;
                Assert.Equal(CombatModel.PVE, combat.comBatModel);
                GameObject go = new GameObject("GameController");
                go.AddComponent<GameStrategyPVE>();
                try
                {
                    CombatEndArgs end = TEventArgs<CombatEndArgs>.AutoCreate();
                    end.WinTeam = 2;
                    List<object> closed = null;
                    List<BaseStructRev> sent = HallWire.Sent(() => closed = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_TeachLevelEnd,
                        () => LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_COMBAT_END, null, end)));

                    Assert.Single(closed);
                    Assert.Equal(1, level.WinTeam.Value);
                    Assert.DoesNotContain(sent, p => p.mCommand == 19 && p.mSubCommand == 23);
                }
                finally
                {
                    Object.DestroyImmediate(go);
                    level.WinTeam.Value = 0;
                    combat.MapMode = CombatMapMode.PVE;
                }
            }
        }
    }
}
