/*
 * Saves VibrancySwitch, discards the settings manager singleton and reads the value back through a
 * new instance, so the check holds only if the saved value outlives the manager; the earlier value
 * is restored afterwards.
 */
using selneRo.GameLogic.Others;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class SettingsJobTest
    {
        // a switch the settings screen saves is read back by the next session's settings manager
        [Fact]
        public void SavedSwitchIsReadBackNextSession()
        {
            float before = TSingleton<SystemSettingManager>.GetInstance().GetSettingValue("VibrancySwitch");
            try
            {
                TSingleton<SystemSettingManager>.GetInstance().SaveSetting("VibrancySwitch", 0f);
                // Dropping the singleton makes the next GetInstance build a fresh manager, so the
                // read below cannot come from this instance's memory.
                TSingleton<SystemSettingManager>.Destory();

                Assert.Equal(0f, TSingleton<SystemSettingManager>.GetInstance().GetSettingValue("VibrancySwitch"));

                TSingleton<SystemSettingManager>.GetInstance().SaveSetting("VibrancySwitch", 1f);
                Assert.Equal(1f, TSingleton<SystemSettingManager>.GetInstance().GetSettingValue("VibrancySwitch"));
            }
            finally
            {
                TSingleton<SystemSettingManager>.GetInstance().SaveSetting("VibrancySwitch", before);
                TSingleton<SystemSettingManager>.Destory();
            }
        }
    }
}
