using UnityEngine;
using Xunit;

namespace selneRo.Tests
{
    public class BattleTimeTest
    {
        // the battle clock shows the time since its start as minutes and seconds
        [Fact]
        public void BattleClockShowsMinutesAndSeconds()
        {
            GameObject go = new GameObject("BattleTime");
            UILabel label = go.AddComponent<UILabel>();
            BattleTime clock = go.AddComponent<BattleTime>();
            clock.battleTime = label;

            // 262 frames of a quarter second: 65.5 s
            for (int i = 0; i < 262; i++)
            {
                EngineLoop.RunFrame(0.25f);
            }
            Assert.Equal("01:05", label.text);

            Object.DestroyImmediate(go);
        }
    }
}
