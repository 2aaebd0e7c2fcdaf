using System.Xml;
using xGameUtility.Helper;
using selneRo.DataManager.Others;

namespace selneRo.DataManager.Gem
{
    /// <summary>
    /// One rune of the Spell table: the rune's item id and the item id of the rune one level
    /// higher; rows are keyed by ItemID.
    /// </summary>
    public class GemData : XmlData
    {
        public GemData()
        { }

        public int itemID { get; private set; }
        public int nextLevelItemID { get; private set; }

        protected override string MainKeyName
        {
            get { return "ItemID"; }
        }

        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            itemID = XMLDataHelper.Parse(node, "ItemID", 0);
            nextLevelItemID = XMLDataHelper.Parse(node, "NextLevelItemID", 0);
            return true;
        }
    }
}
