/*
 * Holds one record that links a country key string to a nationality ID, read from XML through the
 * XmlData base and keyed by the "ID" attribute. Missing numbers become 0 and a missing key becomes
 * an empty string.
 */
using System.Xml;
using selneRo.DataManager.Others;
using xGameUtility;
using Helper = xGameUtility.Helper;

namespace selneRo.DataManager.Nationality
{
    public class CountryKeyData : XmlData
    {
        public CountryKeyData()
        {
        }

        /// <summary>
        /// 主id
        /// </summary>
		public int ID
        {
            get;
            private set;
        }

        /// <summary>
        /// 国家id
        /// </summary>
		public int nationalityID
        {
            get;
            private set;
        }

        /// <summary>
        /// 键值
        /// </summary>
		public string CountryKey
        {
            get;
            private set;
        }

		protected override string MainKeyName
		{
			get {
				return "ID";
			}
		}

        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            ID = Helper.XMLDataHelper.Parse(node, "ID", 0);

            // The XML attribute is named "NationalID"; renaming the property does not change what
            // is read.
            nationalityID = Helper.XMLDataHelper.Parse(node, "NationalID", 0);

            CountryKey = Helper.XMLDataHelper.Parse(node, "CountryKey", string.Empty);

            return true;
        }
    }
}
