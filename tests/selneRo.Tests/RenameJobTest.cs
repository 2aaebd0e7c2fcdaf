using selneRo.GameLogic.UILogic;
using Xunit;

namespace selneRo.Tests
{
    public class RenameJobTest
    {
        // the rename answer (main 111) reaches the profile page as "code,name": the new name on success
        [Fact]
        public void AcceptedRenameCarriesTheNewName()
        {
            var results = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.NotifyChangeNameResult, () =>
                HallPackets.Deliver(1, 111, s => { s.WriteInt(0); s.WriteBString("Neo"); }));

            Assert.Equal("0,Neo", Assert.Single(results));
        }

        // a refusal carries its error code and no name (the page then shows the error's text)
        [Fact]
        public void RefusedRenameCarriesOnlyTheCode()
        {
            var results = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.NotifyChangeNameResult, () =>
                HallPackets.Deliver(1, 111, s => s.WriteInt(1008)));

            Assert.Equal("1008,", Assert.Single(results));
        }
    }
}
