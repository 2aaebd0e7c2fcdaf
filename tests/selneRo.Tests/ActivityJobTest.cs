using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class ActivityJobTest
    {
        // the package state (18/5): daily award shown and claimable, sign-in shown and claimable, days signed,
        // first and accumulated charge awards taken, month sign taken, month days, make-up days
        static void PackageState(bool canSign, short days)
        {
            HallPackets.Deliver(18, 5, s =>
            {
                s.WriteByte(1); s.WriteByte(1); s.WriteByte(1); s.WriteByte((byte)(canSign ? 1 : 0)); s.WriteShort(days);
                s.WriteByte(0); s.WriteByte(0); s.WriteByte(0); s.WriteByte(0); s.WriteByte(0);
            });
        }

        // The sign-in page shows its claim button while the server says today's reward can be taken (18/5);
        // a claim the server grants (18/7 result 0) counts the day and puts the button away.
        [Fact]
        public void SignInClaimIsShownAndThenTaken()
        {
            PackageState(true, 2);
            PackageAwardSystem awards = TSingleton<PackageAwardSystem>.GetInstance();
            Assert.True(awards.AccumulateAwardCanGet.Value);
            Assert.Equal(2, awards.CurGotDays.Value);
            Assert.True(awards.AllAwardCanGet.Value);

            HallPackets.Deliver(18, 7, s => s.WriteInt(0));

            Assert.False(awards.AccumulateAwardCanGet.Value);
            Assert.Equal(3, awards.CurGotDays.Value);
        }

        // A refused claim (18/7 with an error) changes nothing.
        [Fact]
        public void RefusedSignInClaimChangesNothing()
        {
            PackageState(true, 4);
            HallPackets.Deliver(18, 7, s => s.WriteInt(1017));

            Assert.True(TSingleton<PackageAwardSystem>.GetInstance().AccumulateAwardCanGet.Value);
            Assert.Equal(4, TSingleton<PackageAwardSystem>.GetInstance().CurGotDays.Value);
        }

        // The award panel shows its gift-code tab (Param.lua ACTIVATIONCODE); a code the server grants (18/8)
        // gives the gift the result page lists.
        [Fact]
        public void GiftCodeTabShowsAndAGrantedCodeGivesItsGift()
        {
            TSingleton<LevelInfoManager>.GetInstance().Init();
            GameObject panel = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/MainInterface/PackageAward/PackageAwardPanel"));
            try
            {
                Assert.True(panel.transform.Find("Menu/Menu/5").gameObject.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(panel);
            }

            HallPackets.Deliver(18, 8, s =>
            {
                s.WriteInt(0); HallPackets.Text(s, "SELNERO-GIFT-2024"); s.WriteShort(1);
                s.WriteInt(30001); s.WriteInt(0); s.WriteShort(2);
            });
            PackageAwardSystem award = TSingleton<PackageAwardSystem>.GetInstance();
            Assert.Equal("SELNERO-GIFT-2024", award.ActivationGiftTitle);
            Assert.Single(award.ActivationGiftList);
        }

        // The activity screens' callback for an activity's change stays registered when a new tag list (main 136)
        // makes the activities rebuild.
        [Fact]
        public void ActivityListenersOutliveATagRefresh()
        {
            UserTagSystem tags = TSingleton<UserTagSystem>.GetInstance();
            OperatorActivityMgr activities = new OperatorActivityMgr();
            activities.AddListener();
            activities.InitData();
            int changed = 0;
            activities.AddActivityInfoChangedListener(id => changed = id);
            try
            {
                HallPackets.Deliver(1, 136, s => { s.WriteShort(1); s.WriteShort((short)UserTag.New); });
                activities.OnNotifyActivityInfoChanged(7);
                Assert.Equal(7, changed);
            }
            finally
            {
                activities.Dispose();
                tags.Dispose();
                TSingleton<UserTagSystem>.Destory();
            }
        }
    }
}
