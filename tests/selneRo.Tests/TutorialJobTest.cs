using System.Collections.Generic;
using PlayerUIManager;
using selneRo.DataManager;
using selneRo.GameLogic.UILogic.GameHallLogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript;
using selneRo.Project.UIScript;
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

                guide.InitNewComerSetp(960);
                Assert.Equal(950, guide.CurStep);
                Assert.True(guide.TeachIsEnd);
            }
            finally
            {
                guide.CurStep = step;
            }
        }
    }
}
