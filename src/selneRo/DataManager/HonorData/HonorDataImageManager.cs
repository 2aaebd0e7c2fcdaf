/*
 * Loads the honor icon table from the configs/HonorIcon XML file into a dictionary keyed by icon
 * Id when the singleton is constructed, then answers lookups from that dictionary. Each child row
 * of the root node becomes one HonorImageData, and rows with an Id of zero or below are left out.
 */
#region using

using xGameUtility;
using xGameUtility.Helper;
using System.Collections.Generic;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;

#endregion

namespace selneRo.DataManager.HonorData
{
    /// <summary>
    /// Medal and star image names for one honor icon Id.
    /// </summary>
    public class HonorImageData
    {
        public HonorImageData(XmlNode node)
        {
            ID = XMLDataHelper.Parse(node, "IconId", 0);
            MedalImageName = XMLDataHelper.Parse(node, "Name", string.Empty);
            StarImageName = XMLDataHelper.Parse(node, "Star", string.Empty);
            RankDesc = XMLDataHelper.Parse(node, "RankDesc", string.Empty);
        }

        public int ID { get; private set; }
        public string MedalImageName { get; private set; }
        public string StarImageName { get; private set; }
        public string RankDesc { get; private set; }
    }

    /// <summary>
    /// Singleton mapping honor icon Id to its images, loaded once.
    /// </summary>
    public class HonorDataImageManager : TSingleton<HonorDataImageManager>, System.IDisposable
    {
        private bool _bInit = false;
        private Dictionary<int, HonorImageData> m_dicImageData = new Dictionary<int, HonorImageData>();

        public HonorDataImageManager()
        {
            _Init();
        }

        /// <summary>
        /// TryGetValue writes data on both paths, so a missing Id returns false and overwrites the
        /// caller's value with null.
        /// </summary>
        public bool GetImageDateByID(int iID, ref HonorImageData data)
        {
            return m_dicImageData.TryGetValue(iID, out data);
        }

        /// <summary>
        /// Returns false only when the config file cannot be loaded; the dictionary then stays
        /// empty and _bInit stays false.
        /// </summary>
        private bool _Init()
        {
            if (_bInit)
            {
                return true;
            }
            XmlNodeList nodeList = AssetFileReader.LoadConfigXmlNodeList("configs/HonorIcon", "xml");
            if (null == nodeList)
            {
                return false;
            }
            // Only the first node of the list is read, as the root whose children are the rows.
            return _LoadFromXML(nodeList[0]);
        }

        public void Dispose()
        {
            // _bInit is not reset here, so a later _Init call would return true without reloading.
            m_dicImageData.Clear();
        }

        private bool _LoadFromXML(XmlNode rootNode)
        {
            HonorImageData data = null;
            XmlNode node = null;
            XmlAttribute attr = null;

            XmlNodeList list = rootNode.ChildNodes;
            for (int i = 0, max = list.Count; i < max; ++i)
            {
                node = list[i];
                // Every row must have IconId; a missing attribute throws here. Ids of zero or
                // below are skipped, and a repeated Id makes Add throw.
                attr = node.Attributes["IconId"];
                int iID = System.Convert.ToInt32(attr.Value);

                if (iID > 0)
                {
                    data = new HonorImageData(node);
                    m_dicImageData.Add(iID, data);
                }
            }

            // Set only after the whole loop, so a row that throws leaves the flag false.
            _bInit = true;
            return true;
        }
        
    }
}
