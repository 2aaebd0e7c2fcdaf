using selneRo.DataManager.Others;
using selneRo.DataManager.UIString;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class LanguageCountryJobTest
    {
        // the country flag answer (main 129) sets the player's country
        [Fact]
        public void CountryAnswerSetsTheCountry()
        {
            UserData user = TSingleton<UserData>.GetInstance();
            int before = user.charCountry;
            try
            {
                HallPackets.Deliver(1, 129, s => { s.WriteInt(0); s.WriteInt(86); });
                Assert.Equal(86, user.charCountry);
            }
            finally
            {
                user.charCountry = before;
            }
        }

        // the language answer (main 131) is read by its own receiver and hands the language on
        [Fact]
        public void LanguageAnswerHandsTheLanguageOn()
        {
            var results = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyChangeLanguageTypeResult, () =>
                HallPackets.Deliver(1, 131, s => { s.WriteInt(0); s.WriteByte(2); }));

            Assert.Equal(2, Assert.Single(results));
        }

        // a language with no copy of the per-language tables (WeChatShare, ActivityConfig, Flag) skips them
        // and still loads the other tables
        [Fact]
        public void LanguageWithoutItsTablesLoadsTheOthers()
        {
            LanguageManager language = TSingleton<LanguageManager>.GetInstance();
            int before = language.GetCurLanguageId();
            // the UI strings are read once, in the language of their first use: read them in the player's own
            TSingleton<UIStringDataManager>.GetInstance();
            try
            {
                language.setCurLanguageType(7);
                Assert.NotNull(new XmlDataManager().GetXmlData(XmlFileName.CountryKey, 2));
            }
            finally
            {
                language.setCurLanguageType(before);
            }
        }
    }
}
