/*
 * Turns config files into XML for data loaders. A file name is read into a MemoryStream by
 * xGameUtility.FS, parsed into an XmlDocument, and narrowed to its RECORDS elements. Parsing steps
 * catch exceptions, log them through DevDebug and return null. The string-based overloads chain
 * the stream-based ones, so callers test for null rather than catch.
 */
using System; 
using System.Xml;
using System.IO;

namespace selneRo.Generic.Assets.Scripts.Utility
{
    public class AssetFileReader
    {
        #region 资料读取
        //***Load MemoryStream***
        public static MemoryStream LoadFile(string strFileName, string strExtention)
        {            
            return xGameUtility.FS.Loadconfigs_MemoryStream(strFileName);
        }

        public static XmlDocument LoadConfigXmlDocument(MemoryStream assetStream)
        {
            if (null == assetStream)
            {
                return null;
            }

            XmlDocument xmldoc = new XmlDocument();

            try
            {
                XmlReader reader = XmlReader.Create(assetStream);
                // Malformed XML makes Load throw, and the catch turns that into a logged error and
                // a null result.
                xmldoc.Load(reader); reader.Close();
            }
            catch (Exception e)
            {
                DevDebug.LogError("LoadConfigXmlDocument error;Exception: " + e);
                return null;
            }

            return xmldoc;
        }

        private static XmlNodeList LoadConfigXmlNodeList(XmlDocument xmldoc)
        {
            XmlNodeList xmllst = null;
            if (null != xmldoc)
            {
                // GetElementsByTagName searches the whole document, so RECORDS elements at any
                // depth match, not only the root.
                xmllst = xmldoc.GetElementsByTagName("RECORDS");
            }
            // An empty match list is reported as null, so callers need only one null check.
            if (null == xmllst || xmllst.Count <= 0)
            {
                return null;
            }
            return xmllst;
        }
        public static XmlNodeList LoadConfigXmlNodeList(MemoryStream assetStream)
        {
            XmlDocument xmldoc = LoadConfigXmlDocument(assetStream);
            return LoadConfigXmlNodeList(xmldoc);
        }

        public static XmlReader LoadConfigXmlReader(MemoryStream assetStream)
        {
            try
            {
                // Create does not parse the document here, so malformed content surfaces when the
                // caller reads from the reader, not in this catch.
                XmlReader outXmlReader = XmlReader.Create(assetStream);
                return outXmlReader;
            }
            catch (Exception e)
            {
                DevDebug.LogError("LoadConfigXmlReader error;Exception: " + e);
            }
            return null;
        }

        //***Load XmlDocument By url***
        public static XmlDocument LoadConfig(string strFileName, string strExtention)
        {
            MemoryStream assetStream = LoadFile(strFileName, strExtention);
            return LoadConfigXmlDocument(assetStream);
        }

        //***Load XmlNodeList***
        public static XmlNodeList LoadConfigXmlNodeList(string strFileName, string strExtention)
        {
            XmlDocument xmldoc = LoadConfig(strFileName, strExtention);
            if (null == xmldoc)
            {
                // The same message is logged whether the file was missing or parsing failed; a
                // parse failure has already logged its exception.
                DevDebug.LogError(string.Format("LoadConfigXmlNodeList loading {0}failed to find RECORDS node", strFileName));
                return null;
            }
            XmlNodeList xmllst = LoadConfigXmlNodeList(xmldoc);
            if (null == xmllst || xmllst.Count <= 0)
            {
                DevDebug.LogError(string.Format("LoadConfigXmlNodeList loading {0}failed to find RECORDS node", strFileName));
                return null;
            }
            return xmllst;
        }
        #endregion
    }

}
