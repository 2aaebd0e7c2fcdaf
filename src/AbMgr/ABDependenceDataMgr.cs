using System.IO;
using System.Xml;
using xGameUtility;
using xGameUtility.Helper;

namespace AbMgr
{
    /// <summary>
    /// What the local bundles are: the version of the update list they were built from, read from
    /// the data file configs/ABDependence (RECORDS/RECORD, attribute UpdateListVer); 0 without it.
    /// </summary>
    public class ABDependenceDataMgr : TSingleton<ABDependenceDataMgr>
    {
        private const string FILE_NAME = "configs/ABDependence";

        public int CurUpdateListVer { get; private set; }

        public ABDependenceDataMgr()
        {
            MemoryStream stream = FS.Loadconfigs_MemoryStream(FILE_NAME);
            if (stream == null)
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            XmlNode record = doc.SelectSingleNode("RECORDS/RECORD");
            CurUpdateListVer = XMLDataHelper.Parse(record, "UpdateListVer", 0);
        }
    }
}
