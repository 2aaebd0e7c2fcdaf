/*
 * Holds one row of the rare level icon table, keyed by its Level attribute, with the normal and
 * store icon names read as strings.
 */
using System.Xml;
using xGameUtility.Helper;

namespace selneRo.DataManager.Others
{
    public class RareLevelData : XmlData
    {
        #region Properties

        public int Level { get; private set; }

        public string NormalIcon { get; private set; }

        public string StoreIcon { get; private set; }

        protected override string MainKeyName { get { return "Level"; } }

        #endregion

        public RareLevelData()
        {
            
        }

        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            // Level falls back to 1 and the icon names to empty strings when their attributes are
            // absent.
            Level = XMLDataHelper.Parse(node, "Level", 1);
            NormalIcon = XMLDataHelper.Parse(node, "NormalIcon", string.Empty);
            StoreIcon = XMLDataHelper.Parse(node, "StoreIcon", string.Empty);


            return true;
        }
    }
}
