using PlayerUIManager;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.GameLogic.Others.PackageSystem;
using selneRo.Project.UIScript;
using UnityEngine;
using xGameData.FX;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class SettingsScreenJobTest
    {
        // The feedback button's screen opens on its settings page: the effect controller the settings screen
        // adds as the page opens marks the saved effect quality; a click on another quality is saved when the
        // screen closes.
        [Fact]
        public void SettingsPageMarksAndSavesTheEffectQuality()
        {
            SystemSettingManager settings = TSingleton<SystemSettingManager>.GetInstance();
            float before = settings.GetSettingValue("EffectQuality");
            GameObject sdk = new GameObject("ThirdPtfMgr");
            sdk.AddComponent<ThirdPtfMgr>();
            UserSuggestPanel panel = UIManager.Instance.GetPanel<UserSuggestPanel>(UIDefine.SuggestPanelPrefab);
            try
            {
                settings.SaveSetting("EffectQuality", (float)FXData.FXBadd.GOOD);
                panel.Show();
                Transform effect = panel.transform.Find("Pages/SettingPage/Effect");
                Assert.Equal(1f, effect.Find("Good/CheckButton/CheckMark").GetComponent<UIWidget>().alpha);
                Assert.True(effect.Find("Low/CheckButton/CheckMark").GetComponent<UIWidget>().alpha < 0.01f);

                GameObject low = effect.Find("Low").gameObject;
                UIEventListener.Get(low).onClick(low);
                panel.Hide();
                Assert.Equal((float)FXData.FXBadd.LOW, settings.GetSettingValue("EffectQuality"));
            }
            finally
            {
                Object.DestroyImmediate(sdk);
                ThirdPtfMgr.Instance = null;
                settings.SaveSetting("EffectQuality", before);
            }
        }

        // The config tables the login asks for (1/132, "type_field_..." rows joined by '|') reach their
        // managers: the gem polish prices (a nine-times polish costs nine), a count discount of 100% is none,
        // and the everyday score award sets the score an award needs.
        [Fact]
        public void ConfigTablesReachTheirManagers()
        {
            GemPolishMgr polish = TSingleton<InscriptionSystem>.GetInstance().polishMgr;
            EverydayTaskMgr tasks = TSingleton<PackageSystem>.GetInstance().everydayTaskMgr;

            HallPackets.Deliver(1, 132, s => s.WriteBString("3_1_0_200|3_2_0_200"));
            HallPackets.Deliver(1, 132, s => s.WriteBString("5_1_1_100_1_100"));
            HallPackets.Deliver(1, 132, s => s.WriteBString("8_1_40_30001_1"));

            Assert.Equal(200, polish.GetPolishModeInfo(GemPolishMgr.PolishMode.One, false).GetPriceInfoByGemLevel(1).coinPrice);
            Assert.Equal(1800, polish.GetPolishModeInfo(GemPolishMgr.PolishMode.Nine, false).GetPriceInfoByGemLevel(2).coinPrice);
            Assert.False(polish.GetPolishModeInfo(GemPolishMgr.PolishMode.One, false).GetPriceInfoByGemLevel(1).HasCountDiscount(1));
            Assert.Equal(40, tasks.NeedScoreGainAward);
            Assert.Contains(tasks.TaskAwardList, a => a.ID == 1 && a.ItemID == 30001);
        }
    }
}
