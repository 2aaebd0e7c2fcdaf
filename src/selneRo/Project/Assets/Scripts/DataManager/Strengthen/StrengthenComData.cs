/*
 * Holds one upgrade chain of three item ids, read from the Level_1, Level_2 and Level_3 attributes
 * of an XML node. StrengthenManager.GetNextItemID walks these chains.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Strengthen
{
    using xGameUtility.Helper;

    public class StrengthenComData
    {
        public StrengthenComData()
        {

        }

        public int Level1ID { private set; get; }

        public int Level2ID { private set; get; }

        public int Level3ID { private set; get; }

        /// <summary>
        /// Returns false only for a null node, leaving the ids unchanged.
        /// </summary>
        public bool LoadFromXMLNode(System.Xml.XmlNode node)
        {
            if (node == null)
            {
                return false;
            }

            Level1ID = XMLDataHelper.Parse(node, "Level_1", 1);
            Level2ID = XMLDataHelper.Parse(node, "Level_2", 1);
            Level3ID = XMLDataHelper.Parse(node, "Level_3", 1);
            return true;
        }
    }
}
