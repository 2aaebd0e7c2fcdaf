/*
 * Holds one league match record read from an XML node through the XmlData base and keyed by the
 * "ID" attribute. Each property is set only by LoadAttributesFromXMLNode, which falls back to 0 or
 * an empty string for a missing attribute.
 */
using System.Xml;

namespace selneRo.DataManager.League
{
    public class LeagueMatchData : selneRo.DataManager.Others.XmlData
    {

		public int matchID
        {
            get;
			private set;
        }

		public string name
		{
			get;
			private set;
		}
		//图标名
		public string icon
		{
			get;
			private set;
		}

        public string logo
        {
            get;
            private set;
        }

		protected override string MainKeyName
		{
			get
			{
				return "ID";
			}
		}

		protected override bool LoadAttributesFromXMLNode(XmlNode node)
		{
			matchID = xGameUtility.Helper.XMLDataHelper.Parse(node, "ID", 0);

			name = xGameUtility.Helper.XMLDataHelper.Parse(node, "Name", string.Empty);

			icon = xGameUtility.Helper.XMLDataHelper.Parse(node, "Icon", string.Empty);

            logo = xGameUtility.Helper.XMLDataHelper.Parse(node, "logo", string.Empty);

			return true;
		}
    }
}
