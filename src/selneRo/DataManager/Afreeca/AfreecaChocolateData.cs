/*
 * Holds one configuration row read from an XML node: a numeric ID, a product identifier string, a
 * channel number and a chocolate count, filled by the node loader below.
 */
using System.Xml;
using xGameUtility.Helper;
using UnityEngine;
using selneRo.DataManager.Others;

namespace selneRo.DataManager.Afreeca
{
    public class AfreecaChocolateData : XmlData
    {
        public AfreecaChocolateData()
        { }

        public int ID { get; private set; }
        public string productID { get; private set; }
        public int channelID { get; private set; }
        public int chocolateCount { get; private set; }

        protected override string MainKeyName
        {
            get { return "ID"; }
        }

        /// <summary>
        /// Reads four attributes, with 0 or an empty string as the default for each; the nCount
        /// attribute feeds chocolateCount. It always returns true, so no row is rejected here.
        /// </summary>
        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            ID = (int)XMLDataHelper.Parse(node, "ID", 0);
            productID = (string)XMLDataHelper.Parse(node, "ProductID", string.Empty);
            channelID = (int)XMLDataHelper.Parse(node, "ChannelID", 0);
            chocolateCount = (int)XMLDataHelper.Parse(node, "nCount", 0);
            return true;
        }
    }
}
