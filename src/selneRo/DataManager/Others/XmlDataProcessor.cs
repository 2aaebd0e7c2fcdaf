/*
 * Loads one XmlFileName2 table into an integer-keyed dictionary when constructed, and serves its
 * rows by key or by filter. _LoadXml reads configs/ followed by the enum name and finds the first
 * RECORDS element. _LoadFromXML then builds one row per child node through XmlDataCreator. Dispose
 * empties the dictionary, and ReInit reloads it from the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using selneRo.Generic;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.GameLogic.ConfigFile;


namespace selneRo.DataManager.Others
{
    /// <summary>
    /// 基础XML管理类
    /// </summary>
    public class XmlDataProcessor : System.IDisposable
    {
        public delegate bool DataFilter<T>(T xmlData) where T : XmlData;

        #region Fields

        /// <summary>
        /// Guards Init so that the file is read only once between Dispose calls.
        /// </summary>
        private bool m_bInit;
        private XmlFileName2 mXmlFileName;

        private Dictionary<int, XmlData> mXmlDataDic = new Dictionary<int, XmlData>();
        #endregion

        #region Constructors and Destructors

        public XmlDataProcessor(XmlFileName2 xmlFileName)
        {
            mXmlFileName = xmlFileName;
            Init();
        }

        #endregion

        #region Public Methods

        public bool Init()
        {
            if (m_bInit)
            {
                return true;
            }

            // The load result is not checked. A failed load leaves the dictionary empty but still
            // marks the processor as initialised, so only ReInit tries again.
            _LoadXml();

            m_bInit = true;
            return true;
        }

        public void ReInit()
        {
            Dispose();
            Init();
        }

        public XmlData GetData(int MainKey)
        {
            XmlData xmlData = null;
            // TryGetValue leaves xmlData null for an unknown key.
            mXmlDataDic.TryGetValue(MainKey, out xmlData);
            return xmlData;
        }

        public T GetData<T>(int MainKey) where T : XmlData
        {
            return GetData(MainKey) as T;
        }

		/// <summary>
		/// Returns the first match in dictionary enumeration order. A null filter or no match gives
		/// null.
		/// </summary>
		public T GetDataByFunc<T>(DataFilter<T> filter) where T : XmlData
		{
            if (filter == null)
            {
                return null;
            }

		    foreach (var item in mXmlDataDic.Values)
		    {
                T xmlData = item as T;
                if (xmlData == null)
                {
                    continue;
                }
                if (!filter(xmlData))
                {
                    continue;
                }
                return xmlData;
		    }

            return null;
		}

        /// <summary>
        /// A null filter gives null. Otherwise the result is a new list, which is empty when
        /// nothing matches.
        /// </summary>
        public List<T> GetDataListByFunc<T>( DataFilter<T> filter) where T : XmlData
        {
            if (filter == null)
            {
                return null;
            }
            List<T> rList = new List<T>();
            foreach (var item in mXmlDataDic.Values)
            {
                T xmlData = item as T;
                if (xmlData == null)
                {
                    continue;
                }
                if (!filter(xmlData))
                {
                    continue;
                }
                rList.Add(xmlData);
            }
            
            return rList;
        }

        /// <summary>
        /// After Dispose, lookups return null or an empty list until Init or ReInit reloads the
        /// file.
        /// </summary>
        public void Dispose()
		{
		    mXmlDataDic.Clear();
			m_bInit = false;
		}

		#endregion

		#region Methods

		private bool _LoadXml()
		{
            string xmlName = mXmlFileName.ToString();
            XmlDocument doc = new XmlDocument();

            MemoryStream fs = null;
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (fs == null)
                    fs = AssetFileReader.LoadFile("configs" + '/' + xmlName, "xml");
            }
            else
            {
                fs = AssetFileReader.LoadFile("configs" + '/' + xmlName, "xml");
            }


            // Only the Load call below is inside the try block.
            XmlReader xml = XmlReader.Create(fs);

			try
			{
				doc.Load(xml);
				xml.Close();
			}
			catch(System.Exception erro)
			{
				DevDebug.LogError(string.Format("Error loading {0}:{1}", xmlName, erro));
				return false;
			}

			// Rows come from the first RECORDS element only.
			XmlNodeList rootNodes = doc.GetElementsByTagName("RECORDS");
            if (rootNodes == null)
			{
				DevDebug.LogError(xmlName + " failed to find RECORDS node");
				return false;
			}
            if (rootNodes.Count <= 0)
            {
                DevDebug.LogError(xmlName + " failed to find RECORDS node");
                return false;
            }
			
			return _LoadFromXML(rootNodes[0]);
		}

		private bool _LoadFromXML(XmlNode rootNode)
		{
			XmlFileName2 fileName = mXmlFileName;
			
			// Cleared first so that a reload replaces every row. When keys repeat, the last row in
			// the file is kept.
			mXmlDataDic.Clear();

            XmlNodeList xmlInfos = rootNode.ChildNodes;

			for (int index = 0; index < xmlInfos.Count; index++)
			{
				XmlData xmlData = XmlDataCreator.CreateXmlData(fileName);
                if (xmlData == null)
                {
                    // With no row type mapped for this table, loading stops at the first node and
                    // the table stays empty.
                    break;
                }

				if(!xmlData.LoadFromXMLNode(xmlInfos[index]))
				{
					// Nodes without the key attribute are skipped, comments included.
					continue;
				}

				mXmlDataDic[xmlData.MainKey] = xmlData;
			}

			return true;
		}
        #endregion

    }
}
