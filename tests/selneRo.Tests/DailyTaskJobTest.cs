using selneRo.GameLogic.Others.PackageSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript.Struct;
using selneRo.RemoteScript.Struct.EverydayTask;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class DailyTaskJobTest
    {
        // The daily tasks (18/21: id, kind, goal, score, jump, text) and their states (18/14: no operator
        // activities, then each task's times done and taken flag) say which tasks can be claimed; a claim the
        // server grants (18/26 result 0 and the task) marks it taken.
        [Fact]
        public void TaskStatesAndClaimsReachThePlayer()
        {
            HallPackets.Deliver(18, 21, s =>
            {
                s.WriteByte(2);
                s.WriteInt(11); s.WriteInt(11); s.WriteInt(2); s.WriteInt(10); s.WriteInt(0); s.WriteBString("Win twice");
                s.WriteInt(12); s.WriteInt(12); s.WriteInt(1); s.WriteInt(20); s.WriteInt(0); s.WriteBString("Buy once");
            });
            HallPackets.Deliver(18, 14, s =>
            {
                s.WriteShort(0); s.WriteByte(0); s.WriteByte(0); s.WriteInt(0);
                s.WriteByte(2); s.WriteInt(11); s.WriteInt(1); s.WriteByte(0); s.WriteInt(12); s.WriteInt(1); s.WriteByte(0);
            });
            EverydayTaskMgr tasks = TSingleton<PackageSystem>.GetInstance().everydayTaskMgr;
            Assert.False(tasks.GetItemInfoByID(11).isCanGet);
            Assert.True(tasks.GetItemInfoByID(12).isCanGet);

            HallPackets.Deliver(18, 26, s => { s.WriteInt(0); s.WriteInt(12); });
            Assert.True(tasks.GetItemInfoByID(12).isGotAward);
            Assert.False(tasks.GetItemInfoByID(12).isCanGet);
        }

        // Each task request goes on an activity sub-command that has a sender: the states with the operator
        // activity state, a claim with the task's id.
        [Fact]
        public void TaskRequestsHaveTheirSenders()
        {
            Assert.IsType<OperatorActivityStateSend>(SocketSenderCreator.CreateActivityCommandSender((int)SActivityOperation.RequestDayNightTask));
            ISender claim = SocketSenderCreator.CreateActivityCommandSender((int)SActivityOperation.RequestGetEverydayTaskAward);
            Assert.IsType<ReqGetEverydayTaskAwardSend>(claim);
            BaseStructSend send = new BaseStructSend(18, (short)SActivityOperation.RequestGetEverydayTaskAward);
            Assert.True(claim.Init(new object[] { 12 }) && claim.Write(send));
            Assert.Equal(new byte[] { 12, 0, 0, 0 }, send.mByte[..send.Length]);
            Assert.NotNull(SocketSenderCreator.CreateActivityCommandSender((int)SActivityOperation.RequestGetWeekTaskAward));
            Assert.NotNull(SocketSenderCreator.CreateActivityCommandSender((int)SActivityOperation.RequestGetWeekAwardExtra));
        }
    }
}
