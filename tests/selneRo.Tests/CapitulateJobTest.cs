using System.Collections.Generic;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    /// <summary>
    /// The surrender vote: the combat server opens it (50/22), the give-up button proposes (50/23), the
    /// vote panel's buttons vote (50/24), and each vote comes back to the team (50/28).
    /// </summary>
    public class CapitulateJobTest : System.IDisposable
    {
        public void Dispose()
        {
            TSingleton<CapitulateSystem>.GetInstance().Dispose();
        }

        [Fact]
        public void ServerOpensTheVoteTheButtonProposesAndTheVoteComesBack()
        {
            CapitulateSystem system = TSingleton<CapitulateSystem>.GetInstance();
            List<object> opened = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.PROPOSE_CAPITULATE_PANEL, () => HallPackets.DeliverCombat(22, s => s.WriteByte(30)));
            Assert.Single(opened);
            Assert.True(system.isActived);
            Assert.Equal(30, system.CDTime);

            List<BaseStructRev> sent = HallWire.CombatSent(() =>
            {
                system.ReqProposeCapitulate();
                system.ReqSendCapitulateVote(CapitulateVoteResultDefine.Capitulate_Vote_Agree);
            });
            Assert.Equal(new short[] { 23, 24 }, new[] { sent[0].mSubCommand, sent[1].mSubCommand });
            Assert.Equal(1, sent[1].ReadByte());

            List<object> votes = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.EVENT_CAPITULATE_VOTE, () => HallPackets.DeliverCombat(28, s => { s.WriteShort(5); s.WriteByte(1); }));
            CapitulateVoteParam vote = (CapitulateVoteParam)Assert.Single(votes);
            Assert.Equal(5, vote.charInstanceID);
            Assert.True(vote.isAgree);
        }

        [Fact]
        public void VoteRulesRefusalAndTheProposersCooldown()
        {
            CapitulateSystem system = TSingleton<CapitulateSystem>.GetInstance();
            // a teammate's vote while this player proposed nothing: no cooldown here; any byte but 1 refuses
            List<object> votes = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.EVENT_CAPITULATE_VOTE, () => HallPackets.DeliverCombat(28, s => { s.WriteShort(6); s.WriteByte(2); }));
            Assert.False(((CapitulateVoteParam)Assert.Single(votes)).isAgree);
            Assert.False(system.isCD);

            // the proposer goes into the cooldown on the first vote told; a refusal sends 0
            List<BaseStructRev> sent = HallWire.CombatSent(() =>
            {
                system.ReqProposeCapitulate();
                system.ReqSendCapitulateVote(CapitulateVoteResultDefine.Capitulate_Vote_Disagree);
            });
            Assert.Equal(0, sent[1].ReadByte());
            HallPackets.DeliverCombat(28, s => { s.WriteShort(6); s.WriteByte(0); });
            Assert.True(system.isCD);
        }
    }
}
