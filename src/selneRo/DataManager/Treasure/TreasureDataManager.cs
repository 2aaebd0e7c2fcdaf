/*
 * Reads the treasure config into a list of TreasureData, one per child of the first node the
 * loader returns, and serves lookups by ID. The singleton loads in its constructor through _Init,
 * which passes the root node to _LoadFromXML. That method clears the list and parses each child
 * with TreasureData.LoadFromXML. Dispose empties the list, and nothing in this class refills it,
 * so after that GetData returns null for every id.
 */
using System.Collections.Generic;
using System.Xml;

using selneRo.Generic.Assets.Scripts.Utility;

using xGameUtility.Helper;

namespace selneRo.DataManager.Treasure
{
    /// <summary>
    /// One shop treasure row; absent attributes fall back to 0 or empty.
    /// </summary>
    public class TreasureData
    {
        public TreasureData()
        {
        }
        public int ID { get; private set; }
        public string Name { get; private set; }
        public string Desc { get; private set; }
        public int PriceType { get; private set; }
        public float UnitPrice { get; private set; }
        public float WholesalePrice { get; private set; }

        public string Image1 { get; private set; }
        public string Image2 { get; private set; }
        public string Image3 { get; private set; }
        public string Image4 { get; private set; }
        public string Image5 { get; private set; }
        /// <summary>
        /// The setters are private, so this method is the only way to fill a TreasureData; calling
        /// it again overwrites every field.
        /// </summary>
        public void LoadFromXML(XmlNode node)
        {
            ID = XMLDataHelper.Parse(node, "ID", 0);
            Name = XMLDataHelper.Parse(node, "Name", string.Empty);
            Desc = XMLDataHelper.Parse(node, "Description", string.Empty);
            PriceType = XMLDataHelper.Parse(node, "PriceType", 0);
            // Price1 and Price2 are read as floats and cast, and a missing price becomes 0; for
            // example, a row with only Price1="5" gives UnitPrice 5 and WholesalePrice 0.
            UnitPrice = (float)XMLDataHelper.Parse(node, "Price1", 0f);
            WholesalePrice = (float)XMLDataHelper.Parse(node, "Price2", 0f);
            Image1 = XMLDataHelper.Parse(node, "Image1", string.Empty);
            Image2 = XMLDataHelper.Parse(node, "Image2", string.Empty);
            Image3 = XMLDataHelper.Parse(node, "Image3", string.Empty);
            Image4 = XMLDataHelper.Parse(node, "Image4", string.Empty);
            Image5 = XMLDataHelper.Parse(node, "Image5", string.Empty);
        }
    }
    /// <summary>
    /// Holds treasures in file order; lookups are linear scans.
    /// </summary>
    public class TreasureDataManager : xGameUtility.TSingleton<TreasureDataManager>, System.IDisposable
    {
        private List<TreasureData> mTreasureList = new List<TreasureData>();
        public TreasureDataManager()
        {
            _Init();
        }

        public void Dispose()
        {
            mTreasureList.Clear();
        }
        public TreasureData GetData(int id)
        {
            // Returns null when no treasure matches; the first match wins on duplicate ids.
            return mTreasureList.Find(find => find.ID == id);
        }
        private void _Init()
        {
            XmlNodeList nodes = AssetFileReader.LoadConfigXmlNodeList("configs/Treasure", "xml");
            // When the loader returns null, the list stays empty and GetData returns null for any
            // id.
            if (nodes == null)
                return;
            _LoadFromXML(nodes[0]);
        }
        /// <summary>
        /// Every child node becomes an entry, including ones without an ID, which get ID 0.
        /// </summary>
        private void _LoadFromXML(XmlNode rootNode)
        {
            // Clearing first means a repeated load replaces the list instead of appending
            // duplicates.
            mTreasureList.Clear();
            XmlNodeList nodes = rootNode.ChildNodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                TreasureData data = new TreasureData();
                data.LoadFromXML(nodes[i]);
                mTreasureList.Add(data);
            }
        }
    }

}
