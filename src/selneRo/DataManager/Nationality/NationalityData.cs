/*
 * Holds one country's display data, meaning its nationality ID, name and flag image name, parsed
 * by the XmlData base from one XML node keyed by "ID". The properties have private setters, so
 * values change only when LoadAttributesFromXMLNode runs.
 */
using System.Xml;
using selneRo.DataManager.Others;
using selneRo.GameLogic.Others;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility;
using Helper = xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.DataManager.Item;

namespace selneRo.DataManager.Nationality
{
	public class NationalityData : XmlData
    {

        public NationalityData()
        {

        }

        /// <summary>
        /// 节点id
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
        /// 国家名称
        /// </summary>
		public string countryName
        {
            get;
            private set;
        }

        /// <summary>
        /// 国旗图片地址
        /// </summary>
		public string flagName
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

			nationalityID = Helper.XMLDataHelper.Parse(node, "NationalID", 0);

			// Property and attribute names differ here: countryName comes from "Name", flagName
			// from "Icon" and nationalityID from "NationalID". A missing attribute leaves 0 or an
			// empty string.
			countryName = Helper.XMLDataHelper.Parse(node, "Name", string.Empty);

            flagName = Helper.XMLDataHelper.Parse(node, "Icon", string.Empty);

			return true;
		}

    }


}
