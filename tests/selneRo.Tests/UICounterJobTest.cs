using System.Collections.Generic;
using PlayerUIManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using Xunit;

namespace selneRo.Tests
{
    public class UICounterJobTest
    {
        // Opening the charge panel (the store's diamond button) counts a view: the game server is sent the UI
        // counter request (1/152) with the panel's type, 0.
        [Fact]
        public void OpeningTheChargePanelIsCounted()
        {
            List<BaseStructRev> sent = HallWire.Sent(() => UIManager.Instance.GetPanel<ChargePanel>(UIDefine.ChargePanelPrb).Show());

            BaseStructRev count = sent.Find(p => p.mCommand == 1 && p.mSubCommand == 152);
            Assert.NotNull(count);
            Assert.Equal(0, count.ReadByte());
            Assert.Equal(0, count.LeftBytes());
        }
    }
}
