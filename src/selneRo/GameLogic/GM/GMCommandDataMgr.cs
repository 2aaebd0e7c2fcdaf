/*
 * Loads GM command definitions from an XML config asset into an in-memory list and looks entries
 * up by command text. Init reads the asset once and hands its first top-level node to LoadFromXML.
 * LoadFromXML turns each child node that carries an ID attribute into one entry. Dispose empties
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility.Helper;

namespace selneRo.GameLogic.GM
{
    public class GMCommandDataMgr : IDisposable
    {
        private bool mIsInit;
        private List<GMCommondData> mDataList = new List<GMCommondData>();

        public GMCommandDataMgr() { }

        public List<GMCommondData> dataList
        {
            get { return mDataList; }
        }

        /// <summary>
        /// The comparison ignores case, so "HELP" and "help" find the same entry. With duplicate
        /// cmd values, the first one loaded wins.
        /// </summary>
        public GMCommondData GetDataByCMD(string cmd)
        {
            return dataList.Find(delegate(GMCommondData data)
            { 
                return string.Compare(data.cmd, cmd, true) == 0; 
            });
        }

        public void Init()
        {
            if (mIsInit) return;
            XmlNodeList rootNodeList = AssetFileReader.LoadConfigXmlNodeList("configs/GM_Command", "xml");
            // When the asset yields no node list, mIsInit stays false, so a later Init tries the
            // load again.
            if (rootNodeList == null) return;
            LoadFromXML(rootNodeList[0]);
            mIsInit = true;
        }

        private void LoadFromXML(XmlNode rootNode)
        {
            XmlNodeList nodeList = rootNode.ChildNodes;
            for (int i = 0, iMax = nodeList.Count; i < iMax; i++)
            {
                if (nodeList[i].Attributes != null && nodeList[i].Attributes["ID"] != null)
                {
                    mDataList.Add(CreateDataFromXml(nodeList[i]));
                }
            }
            mIsInit = true;
        }

        private GMCommondData CreateDataFromXml(XmlNode node)
        {
            return new GMCommondData
            {
                index = XMLDataHelper.Parse(node, "ID", 0),
                cmd = XMLDataHelper.Parse(node, "Cmd", string.Empty),
                desc = XMLDataHelper.Parse(node, "Desc", string.Empty),
                format = XMLDataHelper.Parse(node, "Fomat", string.Empty),
            };
        }

        public void Dispose()
        {
            mDataList.Clear();
        }
    }
}
