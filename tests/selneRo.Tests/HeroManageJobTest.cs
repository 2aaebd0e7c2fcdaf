using PlayerUIManager;
using selneRo.DataManager.Others;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.UIScript;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class HeroManageJobTest
    {
        static void Hero(int type, int heroId)
        {
            HallPackets.Deliver(1, 43, s =>
            {
                s.WriteInt(type); s.WriteInt(8000 + heroId); s.WriteInt(heroId); s.WriteInt(0); s.WriteByte(0);
                s.WriteInt(0); s.WriteInt(0); s.WriteInt(0); s.WriteShort(0);
            });
        }

        // A skin bought on the hero's skin page (1/56: the skin, no end time) is owned for good, so the page
        // shows it owned instead of its price.
        [Fact]
        public void BoughtSkinIsOwned()
        {
            HallPackets.Deliver(1, 56, s => { s.WriteShort(1); s.WriteInt(21401); s.WriteInt(0); });

            Assert.True(UserItemOwnStateMgr.GetInstance().GetItemOwnState(StoreItem.BelongingType.Skin, 21401));
            Assert.True(TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(StoreItem.BelongingType.Skin, 21401));
        }

        // A hero the server takes back (1/43 type 3, e.g. a tryout that ended) is no longer owned; added again
        // (type 1) it is.
        [Fact]
        public void DeletedHeroIsNoLongerOwned()
        {
            Hero(1, 211);
            Assert.True(UserItemOwnStateMgr.GetInstance().GetItemOwnState(StoreItem.BelongingType.Hero, 211));
            Hero(3, 211);
            Assert.False(UserItemOwnStateMgr.GetInstance().GetItemOwnState(StoreItem.BelongingType.Hero, 211));
            Hero(1, 211);
            Assert.True(UserItemOwnStateMgr.GetInstance().GetItemOwnState(StoreItem.BelongingType.Hero, 211));
        }

        // A player with no gem page yet (1/37 lists none) opens a hero's gem page: it shows.
        [Fact]
        public void GemPageShowsWithNoGemPages()
        {
            HallPackets.Deliver(1, 37, s => s.WriteShort(0));
            HeroGemManagePanel panel = UIManager.Instance.GetPanel<HeroGemManagePanel>(UIDefine.HeroGemManagePrefab);
            try
            {
                panel.Show();
                Assert.True(panel.IsShow);
            }
            finally
            {
                UIManager.Instance.RemovePanel(UIDefine.HeroGemManagePrefab);
            }
        }

        // In a skill's description, a row with an empty Lv3 shows two levels, but the rows after it keep all four.
        [Fact]
        public void SkillDescRowsAfterATwoLevelRowKeepFourLevels()
        {
            SkillDescData data = new SkillDescData();
            Assert.True(data.LoadFromXMLNode(ChargeJobTest.Node(
                "<RECORD SkillID=\"21111\" Add1StringID=\"0\" Add2StringID=\"0\">" +
                "<RECORD AttrStringID=\"7001\" Lv1=\"60\" Lv2=\"90\" Lv3=\"\" Add1=\"\" Add2=\"\" />" +
                "<RECORD AttrStringID=\"7002\" Lv1=\"5\" Lv2=\"6\" Lv3=\"7\" Lv4=\"8\" Add1=\"\" Add2=\"\" />" +
                "</RECORD>")));

            Assert.Equal(2, data.AttrDataList[0].LevelValueList.Count);
            Assert.Equal("7", data.AttrDataList[1].GetLevelValue(3));
            Assert.Equal("8", data.AttrDataList[1].GetLevelValue(4));
        }
    }
}
