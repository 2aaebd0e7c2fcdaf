using selneRo.GameLogic.Others;
using selneRo.Project.UIScript;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class BroadcastJobTest
    {
        // a broadcast (broadcast 1) runs on the marquee: the panel takes it on its next frame, the next one
        // after the first has had its time
        [Fact]
        public void BroadcastRunsOnTheMarquee()
        {
            GameObject panel = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/CommonPrefab/BroadcastPanel"));
            try
            {
                UILabel label = panel.GetComponent<BroadcastPanel>().lbMsg;
                HallPackets.Deliver(33, 1, s => s.WriteBString("Buddy recruited hero 212!"));
                HallPackets.Deliver(33, 1, s => s.WriteBString("Carol won the cloud store prize!"));

                EngineLoop.RunFrame(0.02f);
                EngineLoop.RunFrame(0.02f);
                Assert.Equal("Buddy recruited hero 212!", label.text);

                for (int i = 0; i < 40; i++) EngineLoop.RunFrame(0.5f);
                Assert.Equal("Carol won the cloud store prize!", label.text);
            }
            finally
            {
                Object.DestroyImmediate(panel);
                TSingleton<BroadcastSystem>.GetInstance().Dispose();
            }
        }
    }
}
