/*
 * Holds one daily reward item (ID, count and type), parsed from XML by the XmlData base. The
 * record is keyed by "ItemID" itself, so the item ID doubles as the record key.
 */
using System.Xml;
using selneRo.Project.Assets.Scripts.Prop.GameProp;

namespace selneRo.DataManager.Others
{
    public class EverydayAwardData : XmlData
    {
        public EverydayAwardData()
        {

        }

        /// <summary>
        /// 道具ID
        /// </summary>
		public int ItemID
        {
            get;
            private set;
        }
        /// <summary>
        /// 道具数量
        /// </summary>
		public int Num
        {
            get;
            private set;
        }
        /// <summary>
        /// 道具类型
        /// </summary>
        public PropClassType ItemType
        {
            get;
            private set;
        }

        protected override string MainKeyName
        {
            get
            {
                return "ItemID";
            }
        }

        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            ItemID = xGameUtility.Helper.XMLDataHelper.Parse(node, "ItemID", 1);

            Num = xGameUtility.Helper.XMLDataHelper.Parse(node, "Num", 1);

            // "Type" is cast to PropClassType with no range check. Missing ID, count and type all
            // fall back to 1.
            int value = xGameUtility.Helper.XMLDataHelper.Parse(node, "Type", 1);
            ItemType = (PropClassType)value;
            return true;
        }

    }
}
