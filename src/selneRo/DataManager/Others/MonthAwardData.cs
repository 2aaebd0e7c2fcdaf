/*
 * Holds one monthly reward entry: month, day, item, count, type, time limit and a Sign value. It
 * is read from XML by the XmlData base and keyed by "Id".
 */
using System.Xml;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using UnityEngine;

namespace selneRo.DataManager.Others
{
    public class MonthAwardData : XmlData
    {
        public MonthAwardData()
        {

        }

        public int ID
        {
            get;
            private set;
        }
        public int Month
        {
            get;
            private set;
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
        /// <summary>
        /// 1=大転盤，2=每月累積充值
        /// </summary>
        public int Sign
        {
            get;
            private set;
        }
        /// <summary>
        /// The key attribute is spelled "Id" here, not "ID" as in the other record types. XML
        /// attribute names are case-sensitive, so the file must use this exact spelling.
        /// </summary>
        protected override string MainKeyName
        {
            get
            {
                return "Id";
            }
        }

        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            ID = xGameUtility.Helper.XMLDataHelper.Parse(node, "Id", 1);
            Month = xGameUtility.Helper.XMLDataHelper.Parse(node, "Month", 1);
            Day = xGameUtility.Helper.XMLDataHelper.Parse(node, "Day", 1);
            ItemID = xGameUtility.Helper.XMLDataHelper.Parse(node, "ItemID", 1);
            // Attribute names differ from the other award records: the count is read from
            // "ItemNum" and the type from "ItemType", not "Num" and "Type".
            Num = xGameUtility.Helper.XMLDataHelper.Parse(node, "ItemNum", 1);

            // Cast to PropClassType with no range check; a missing attribute gives 1.
            int value = xGameUtility.Helper.XMLDataHelper.Parse(node, "ItemType", 1);
            ItemType = (PropClassType)value;

            // TimeLimit falls back to 0, unlike the other numbers here, which fall back to 1.
            TimeLimit = xGameUtility.Helper.XMLDataHelper.Parse(node, "TimeLimit", 0);
            Sign = xGameUtility.Helper.XMLDataHelper.Parse(node, "Sign", 1);

            return true;
        }
    }
}
