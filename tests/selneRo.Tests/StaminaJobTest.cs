using System.Collections.Generic;
using PlayerUIManager;
using selneRo.GameLogic.Others.PowerSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class StaminaJobTest
    {
        // A player out of stamina (1/67: stamina 0, 2 when a battle used it) clicks the reward screen's Button_Buy:
        // the stamina screen shows his stamina and the diamond price, its Button_Buy asks for one purchase in
        // diamonds (1/68); the answer (result 0, the stamina added) raises the stamina shown by what was bought
        // and counts one more purchase today, a refused one (1/68 with an error) does neither.
        [Fact]
        public void AReward_sButtonBuyBuysStamina()
        {
            HallPackets.Deliver(1, 67, s => { s.WriteInt(0); s.WriteInt(2); });
            Assert.True(TSingleton<PowerSystem>.GetInstance().IsBattleConsumed);
            BattleEndRewardPanel reward = UIManager.Instance.GetPanel<BattleEndRewardPanel>(UIDefine.BattleEndRewardPrefab);
            try
            {
                GameObject buy = reward.transform.Find("Content/Center2/Button_Buy").gameObject;
                UIEventListener.Get(buy).onClick(buy);
                BuyPowerPanel panel = UIManager.Instance.GetPanel<BuyPowerPanel>(UIDefine.BuyPowerPrefab);
                Assert.True(panel.IsShow);
                UILabel shown = panel.transform.Find("Content/Power").GetComponent<UILabel>();
                Assert.Equal("0", shown.text);
                Assert.Equal("10", panel.transform.Find("Content/Price").GetComponent<UILabel>().text);

                GameObject panelBuy = panel.transform.Find("Content/Button_Buy").gameObject;
                List<BaseStructRev> sent = HallWire.Sent(() => UIEventListener.Get(panelBuy).onClick(panelBuy));
                Assert.Equal(68, Assert.Single(sent).mSubCommand);
                Assert.Equal(new[] { (int)BuyPowerCostType.diamond, 1 }, new[] { sent[0].ReadInt(), sent[0].ReadInt() });

                int bought = TSingleton<UserData>.GetInstance().BuyPowerTime;
                HallPackets.Deliver(1, 68, s => { s.WriteInt(0); s.WriteInt(20); });
                Assert.Equal("20", shown.text);
                Assert.Equal(20, TSingleton<UserData>.GetInstance().charGodPower);
                Assert.Equal(bought + 1, TSingleton<UserData>.GetInstance().BuyPowerTime);

                HallPackets.Deliver(1, 68, s => s.WriteInt(1013));
                Assert.Equal("20", shown.text);
                Assert.Equal(bought + 1, TSingleton<UserData>.GetInstance().BuyPowerTime);
                panel.Hide();
            }
            finally
            {
                Object.DestroyImmediate(reward.gameObject);
            }
        }

        // A battle's reward taken with stamina (the reward screen's Button_Return when the stamina covers the
        // cost) takes the battle's cost off the player's stamina: 100 less 20 leaves 80.
        [Fact]
        public void BattleRewardTakesItsCostOffTheStamina()
        {
            UserData user = TSingleton<UserData>.GetInstance();
            int power = user.charGodPower;
            try
            {
                user.OnServerNotifyUserPower(100);
                TSingleton<PowerSystem>.GetInstance().BattleConsumePower(20);
                Assert.Equal(80, user.charGodPower);
            }
            finally
            {
                user.OnServerNotifyUserPower(power);
            }
        }
    }
}
