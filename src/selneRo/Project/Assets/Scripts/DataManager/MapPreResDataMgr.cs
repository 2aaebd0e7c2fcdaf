/*
 * Reads configs/MapRes when the singleton is constructed and groups preload resource ids by combat
 * map mode. The file holds a RECORDS element whose children carry an id attribute giving the mode,
 * and each of those children's own children carries a ResId. Records that share a mode append to
 * one list. If the XML fails to parse, the exception is logged and the manager stays empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using System.Xml;
using System.IO;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Generic.Assets.Scripts.Utility;

namespace selneRo.Project.Assets.Scripts.DataManager
{
    /// <summary>
    /// 地图预加载的资源数据管理器
    /// </summary>
    public class MapPreResDataMgr : TSingleton<MapPreResDataMgr>, IDisposable
    {
        public class MapPreResData
        {
            public CombatMapMode type;              //地图战斗模式 多人或者单机
            public int ResId;                       //资源id
        }

        private const int maxListNum = 2;           //定义每种战斗模式列表的最大长度

        private const string FILE_NAME = "configs/MapRes";              //地图资源配置文件

        private Dictionary<CombatMapMode, List<MapPreResData>> m_dictDatas = new Dictionary<CombatMapMode,List<MapPreResData>>();

        //构造函数  
        public MapPreResDataMgr()
        {
            _Init();
        }

        //析构函数
        public void Dispose()
        {
            m_dictDatas.Clear();
        }

        //读取配置表
        private void _Init()
        {
            XmlDocument xmlD = new XmlDocument();
            MemoryStream ms = AssetFileReader.LoadFile(FILE_NAME, "xml");
            XmlReader reader = XmlReader.Create(ms);
            try
            {
                // A parse error is logged and returns early, leaving m_dictDatas empty.
                xmlD.Load(reader);
                reader.Close();
            }
            catch (Exception e)
            {
                global::DevDebug.LogException(e);
                return;
            }

            XmlNodeList nodeListRecords = xmlD.GetElementsByTagName("RECORDS");
            if (null == nodeListRecords)
            {
                return;
            }
            if (nodeListRecords.Count <= 0)
            {
                return;
            }

            XmlNode node;                                                           //RECORD节点
            // Only the first RECORDS element is read.
            XmlNodeList childNodes = nodeListRecords[0].ChildNodes;                 //子节点（RECORD）列表
            XmlAttribute xmlA = null;                                               //节点属性
            for (int i = 0; i < childNodes.Count; i++)
            {
                node = childNodes[i];
                // Non-element children such as text or comments have no Attributes and are
                // skipped, as are records without an id.
                if (null == node.Attributes)
                {
                    continue;
                }
                xmlA = node.Attributes["id"];
                if (null == xmlA)
                {
                    continue;
                }
                CombatMapMode type = (CombatMapMode)Convert.ToInt32(xmlA.Value);    //id 配置的是地图战斗模式
                //得到第第2级节点 （具体地图数据1、2、3.。。。）
                XmlNodeList childNodeList = node.ChildNodes;
                //从第二级开始读取数据
                int count = childNodeList.Count;
                // Inner children are not filtered: each must have a ResId attribute, or the lookup
                // throws out of the constructor. Example: a record with id="1" and children with
                // ResId="100" and ResId="101" yields the list [100, 101] for mode 1.
                for (int j = 0; j < count; ++j)
                { 
                    MapPreResData data = new MapPreResData();
                    data.type = type;
                    data.ResId = Convert.ToInt32(childNodeList[j].Attributes["ResId"].Value);
                    List<MapPreResData> list;
                    m_dictDatas.TryGetValue(type, out list);
                    if (null == list)
                    {
                        list = new List<MapPreResData>();
                        m_dictDatas.Add(type, list);
                    }
                    list.Add(data);
                }
            }
        }

        //获取数据
        public List<MapPreResData> GetData(CombatMapMode type)
        {
            // The dictionary indexer throws KeyNotFoundException for a mode with no records. The
            // returned list is the stored one, so changes to it are seen by later callers.
            return m_dictDatas[type];
        }
    }
}
