using System.Collections.Generic;
using selneRo.GameLogic.Others.BattleNoticeSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    /// <summary>
    /// Battle notices: the combat server's kill notice (50/75: killer, its team, the dead, its team, the
    /// kind) and boss/surrender notice (50/34) queue the client's notices.
    /// </summary>
    public class BattleNoticeJobTest : System.IDisposable
    {
        public void Dispose()
        {
            TSingleton<BattleNoticeMgr>.GetInstance().ClearNoticeQueue();
        }

        private static BattleNoticeContent Kill(int kind)
        {
            HallPackets.DeliverCombat(75, s =>
            {
                s.WriteInt(7); s.WriteInt(2); s.WriteInt(1); s.WriteInt(1); s.WriteByte((byte)kind);
            });
            return TSingleton<BattleNoticeMgr>.GetInstance().GetNotice();
        }

        [Fact]
        public void FirstBloodNoticeNamesKillerAndDead()
        {
            BattleNoticeContent notice = Kill((int)BattleNoticePVP.ServerNoticeType.First_Blood);
            Assert.Equal((int)BattleNoticeDefine.NoticeID.FirstBlood, notice.noticeID);
            Assert.Equal(new[] { 7, 2, 1 }, new[] { notice.attackID, notice.attackTeamID, notice.defendID });
        }

        [Fact]
        public void NoticeKindsRunsShutDownSurrenderAndUnknown()
        {
            // a killing run names only the killer; a shut-down names the dead too
            BattleNoticeContent run = Kill((int)BattleNoticePVP.ServerNoticeType.Killing_Spree);
            Assert.Equal((int)BattleNoticeDefine.NoticeID.Kill_Spree, run.noticeID);
            Assert.Equal(0, run.defendID);
            BattleNoticeContent shutDown = Kill((int)BattleNoticePVP.ServerNoticeType.ShutDown);
            Assert.Equal((int)BattleNoticeDefine.NoticeID.EndKill, shutDown.noticeID);
            Assert.Equal(1, shutDown.defendID);

            // a kind past the kill kinds queues nothing
            Assert.Null(Kill(100));

            // the surrender notice (50/34 kind 9) drops what waits and is told alone
            Kill((int)BattleNoticePVP.ServerNoticeType.Nomal_Kill);
            HallPackets.DeliverCombat(34, s => { s.WriteShort(1); s.WriteByte((byte)BattleNoticePVP.BossNoticeType.CapitulateNotice); });
            Assert.Equal((int)BattleNoticeDefine.NoticeID.CapitulateNotice, TSingleton<BattleNoticeMgr>.GetInstance().GetNotice().noticeID);
            Assert.Null(TSingleton<BattleNoticeMgr>.GetInstance().GetNotice());
        }

        // The god boss's birth (50/131) is one battle notice: the screen is told of it once, and one notice waits in
        // the queue.
        [Fact]
        public void GodBossBirthIsAnnouncedOnce()
        {
            BattleNoticeMgr notices = TSingleton<BattleNoticeMgr>.GetInstance();
            notices.ClearNoticeQueue();
            try
            {
                List<object> told = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.BattleNotice, () => HallPackets.DeliverCombat(131, s => { }));
                BattleNoticeContent notice = (BattleNoticeContent)Assert.Single(told);
                Assert.Equal(BattleNoticeDefine.DefineID.GodBossBorn, notice.defineID);
                Assert.Same(notice, notices.GetNotice());
                Assert.Null(notices.GetNotice());
            }
            finally
            {
                notices.ClearNoticeQueue();
            }
        }
    }
}
