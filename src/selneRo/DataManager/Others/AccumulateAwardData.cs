/*
 * Holds one cumulative reward entry: the day it belongs to, the item, its count, its type and its
 * time limit. It is read from XML by the XmlData base and keyed by "Day".
 */
using System.Xml;
using selneRo.Project.Assets.Scripts.Prop.GameProp;

namespace selneRo.DataManager.Others
{
    public class AccumulateAwardData : XmlData
    {
        public AccumulateAwardData()
        {

        }

        public int Day
        {
            get;
            private set;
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
        public int TimeLimit
        {
            get;
            private set;
        }

        protected override string MainKeyName
        {
            get
            {
                return "Day";
            }
        }

        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            Day = xGameUtility.Helper.XMLDataHelper.Parse(node, "Day", 1);

            ItemID = xGameUtility.Helper.XMLDataHelper.Parse(node, "ItemID", 1);

            Num = xGameUtility.Helper.XMLDataHelper.Parse(node, "Num", 1);

            // The raw "Type" number is cast straight to PropClassType with no range check, so a
            // value with no matching enum member is kept as that number. A missing attribute gives
            // 1.
            int value = xGameUtility.Helper.XMLDataHelper.Parse(node, "Type", 1);
            ItemType = (PropClassType)value;

            // Unlike the other fields, TimeLimit falls back to 0 rather than 1 when the attribute
            // is missing.
            TimeLimit = xGameUtility.Helper.XMLDataHelper.Parse(node, "TimeLimit", 0);
            return true;
        }

    }
}
