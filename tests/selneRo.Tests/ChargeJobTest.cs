using System.Reflection;
using System.Xml;
using selneRo.DataManager;
using selneRo.DataManager.RewardData;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class ChargeJobTest
    {
        // one charge row as ChargeConfigDataRev reads it
        static void Row(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend s, int id, ChargeType type, ChargePriceType priceType, int price, int credit)
        {
            s.WriteInt(id); s.WriteBString("p" + id); s.WriteInt(0); s.WriteInt(0); s.WriteInt(0); s.WriteShort((short)id);
            s.WriteShort((short)type); s.WriteShort((short)priceType); s.WriteInt(0);
            s.WriteInt(priceType == ChargePriceType.RMB ? price : 0); s.WriteInt(priceType == ChargePriceType.Diamond ? price : 0);
            s.WriteInt(priceType == ChargePriceType.Gold ? price : 0);
            s.WriteInt(credit); s.WriteInt(0); s.WriteInt(0); s.WriteByte(0); s.WriteInt(0); s.WriteInt(0);
        }

        static void Config()
        {
            HallPackets.Deliver(1, 77, s =>
            {
                s.WriteShort(2);
                Row(s, 901, ChargeType.Diamond, ChargePriceType.RMB, 600, 60);
                Row(s, 904, ChargeType.PowerCard, ChargePriceType.Diamond, 50, 0);
            });
        }

        // The charge list the server sends (1/77) fills the charge panel's two lists: diamond packs (bought with
        // real money) and the cards, here one bought with diamonds.
        [Fact]
        public void ChargeListFillsTheDiamondAndCardPages()
        {
            Config();
            ChargeSystem charge = TSingleton<ChargeSystem>.GetInstance();

            Assert.Contains(charge.GetShowProductList_Diamond(), d => d.StaticData.ID == 901 && d.StaticData.RmbPrice == 600);
            Assert.DoesNotContain(charge.GetShowProductList_Diamond(), d => d.StaticData.ID == 904);
            Assert.Contains(charge.GetShowProductList_MonthCard(), d => d.StaticData.ID == 904);
        }

        // A card bought with game money is sent only when the balance covers its price; a real-money row or an
        // unknown row is never bought this way (real money goes to the platform SDK).
        [Fact]
        public void CardIsBoughtWithDiamondsOnlyWhenTheBalanceCoversIt()
        {
            Config();
            MethodInfo check = typeof(ChargeSystem).GetMethod("CheckCanBuy", BindingFlags.Instance | BindingFlags.NonPublic);
            ChargeSystem charge = TSingleton<ChargeSystem>.GetInstance();

            HallPackets.Deliver(1, 5, s => { s.WriteInt((int)UserData.USERDATETYPE.CHAR_CREDIT); s.WriteInt(49); });
            Assert.False((bool)check.Invoke(charge, new object[] { 904, ChargePriceType.Diamond }));
            HallPackets.Deliver(1, 5, s => { s.WriteInt((int)UserData.USERDATETYPE.CHAR_CREDIT); s.WriteInt(50); });
            Assert.True((bool)check.Invoke(charge, new object[] { 904, ChargePriceType.Diamond }));
            Assert.False((bool)check.Invoke(charge, new object[] { 901, ChargePriceType.RMB }));
            Assert.False((bool)check.Invoke(charge, new object[] { 999, ChargePriceType.Diamond }));
        }

        // an XML row as the data classes read it
        internal static XmlNode Node(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        // A charge reward tier whose Item list ends with a separator ("1004|2000|") still loads, with its one
        // whole pair; the lone last field is left out.
        [Fact]
        public void ChargeAwardWithTrailingSeparatorKeepsItsPairs()
        {
            ChargeAwardData data = new ChargeAwardData(Node("<RECORD ID=\"3\" Name=\"Charge 98\" Icon=\"charge_award_3\" Amount=\"98\" Item=\"1004|2000|\" />"));

            Assert.Equal(3, data.ID);
            Assert.Single(data.AwardItem);
            Assert.Equal(2000, data.AwardItem[1004]);
        }
    }
}
