/*
 * Loads a set of XML config tables into memory when the instance is built, and serves rows by
 * table and integer key. Init walks the XmlFileName values and reads the first RECORDS element of
 * each file. Each child node becomes a row through XmlDataCreator and is stored under its MainKey.
 * ActivityConfig also gets a channel-specific file, whose rows are merged on top. Lookups by key
 * or by filter read the same nested dictionary, which Dispose clears and ReInit rebuilds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Generic;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.UILogic;

namespace selneRo.DataManager.Others
{
    /// <summary>
    /// 基础XML管理类
    /// </summary>
    public class XmlDataManager : TSingleton<XmlDataManager>, IDisposable
    {
        public delegate bool XmlDataFilter<T>(T xmlData) where T : XmlData;

        #region Fields

        private bool m_bInit;
        /// <summary>
        /// Maps each table enum to a dictionary from MainKey to row. A table appears here only once
        /// its file has loaded and its RECORDS node was found.
        /// </summary>
        private Dictionary<XmlFileName, Dictionary<int, XmlData>> mXmlDataDic = new Dictionary<XmlFileName, Dictionary<int, XmlData>>();

        #endregion

        #region Constructors and Destructors

        public XmlDataManager()
        {
            // Loading happens as soon as the instance is created, so every file is read during
            // construction.
            Init();
        }

        #endregion

        #region Public Methods

        public bool Init()
        {
            // Repeated calls do nothing until Dispose resets the flag.
            if (m_bInit)
            {
                return true;
            }
            // Walks every enum value from EverydayAward up to, but not including, integer 15.
            // Values from 15 on are never loaded here.
            for (XmlFileName fileName = XmlFileName.EverydayAward; (int)fileName < 15; fileName++)
            {
                // The Chocolate table is read only while the Afreeca manager is enabled; otherwise
                // lookups for it return null.
                if (fileName == XmlFileName.Chocolate)
                {
                    if (TSingleton<AfreecaMgr>.GetInstance().enabled)
                    {
                        _LoadXml(fileName);
                    }
                }
                else
                {
                    _LoadXml(fileName);
                }
            }
            // Set even if some files failed to load. Those tables stay missing until ReInit.
            m_bInit = true;
            return true;
        }

        public void ReInit()
        {
            // Clearing first means a table whose file now fails is left absent instead of keeping
            // its old rows.
            Dispose();
            Init();
        }

        public XmlData GetXmlData(XmlFileName fileName, int ID)
        {
            // An unknown table and an unknown key both give null.
            if(mXmlDataDic.ContainsKey(fileName)&& mXmlDataDic[fileName].ContainsKey(ID))
            {
                return mXmlDataDic[fileName][ID];
            }

            return null;
        }

        public T GetXmlData<T>(XmlFileName fileName, int ID) where T : XmlData
        {
            // A row of another type also gives null, because of the as cast.
            return GetXmlData(fileName, ID) as T;
        }

		/// <summary>
		/// Returns the first row that is of type T and passes the filter, in dictionary enumeration
		/// order, which is not key order. It is only predictable when at most one row can match.
		/// </summary>
		public T GetXmlDataByFunc<T>(XmlFileName fileName, XmlDataFilter<T> filter) where T : XmlData
		{
            if (filter == null)
            {
                return null;
            }

		    if (mXmlDataDic.ContainsKey(fileName))
		    {
		        foreach (var item in mXmlDataDic[fileName].Values)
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
		    }

            return null;
		}

        /// <summary>
        /// A null filter gives null. A missing table or no matches gives an empty list instead, so
        /// callers must handle both results.
        /// </summary>
        public List<T> GetDataListByFunc<T>(XmlFileName fileName, XmlDataFilter<T> filter) where T : XmlData
        {
            if (filter == null)
            {
                return null;
            }
            List<T> rList = new List<T>();
            if (mXmlDataDic.ContainsKey(fileName))
            {
                foreach (var item in mXmlDataDic[fileName].Values)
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
            }

            return rList;
        }

		public void Dispose()
		{
		    mXmlDataDic.Clear();
			m_bInit = false;
		}

		#endregion

		#region Methods

		private bool _LoadXml(XmlFileName fileName)
		{
            // The enum name is used as the file name.
            string xmlName = fileName.ToString();
            XmlDocument doc = new XmlDocument();

            switch(fileName)
            {
                case XmlFileName.ActivityConfig:
                case XmlFileName.Flag:
                case XmlFileName.WeChatShare:
                    string realLanguage = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();
                    // Per-language tables live in a folder named after the language. With a
                    // language name L, Flag is read from configs/L/Flag_L.
                    xmlName = realLanguage + "/" + xmlName + "_" + realLanguage;
                    break;
            }

            MemoryStream fs = null;
            // Both branches read the same path.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (fs == null)
                    fs = AssetFileReader.LoadFile("configs" + '/' + xmlName, "xml");
            }
            else
            {
                fs = AssetFileReader.LoadFile("configs" + '/' + xmlName, "xml");
            }

            XmlReader xml = null;

			try
			{
				// Load errors, a missing file among them, are logged and skip this table without throwing.
				xml = XmlReader.Create(fs);
				doc.Load(xml);
				xml.Close();
			}
			catch(System.Exception erro)
			{
				DevDebug.LogError(string.Format("Error loading {0}:{1}", xmlName, erro));
				return false;
			}

			// Only the first RECORDS element is read, and its child nodes are the rows.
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
			// _LoadFromXML clears the table before filling it, so a successful reload replaces all
			// rows.
			if(!_LoadFromXML(fileName,rootNodes[0]))
			{
				return false;
			}

            if(fileName == XmlFileName.ActivityConfig)
            {
                // The channel file name adds the channel ID to the language-specific name, giving
                // configs/L/ActivityConfig_L_C for channel C.
                fs = AssetFileReader.LoadFile("configs" + '/' + xmlName + "_" + TSingleton<LanguageManager>.GetInstance().ChannelId, "xml");

                // A missing channel file leaves the base rows as they are. A load error in it
                // makes this method return false, but the base rows are already stored by then.
                if (null != fs)
                {
                    xml = XmlReader.Create(fs);

                    try
                    {
                        doc.Load(xml);
                    }
                    catch (System.Exception erro)
                    {
                        DevDebug.LogError(string.Format("Error loading {0}:{1}", xmlName, erro));
                        return false;
                    }

                    rootNodes = doc.GetElementsByTagName("RECORDS");

                    if (null != rootNodes && rootNodes.Count > 0)
                    {
                        _LoadFromXMLChannel(fileName, rootNodes[0]);
                    }
                }

            }

			return true;
		}

		private bool _LoadFromXML(XmlFileName fileName,XmlNode rootNode)
		{
			if (!mXmlDataDic.ContainsKey(fileName))
			{
				mXmlDataDic.Add(fileName,new Dictionary<int, XmlData>());
			}
			mXmlDataDic[fileName].Clear();

            XmlNodeList xmlInfos = rootNode.ChildNodes;

			for (int index = 0; index < xmlInfos.Count; index++)
			{
				XmlData xmlData = XmlDataCreator.CreateXmlData(fileName);

				if(xmlData != null && xmlData.LoadFromXMLNode(xmlInfos[index]))
				{
					// A later row with the same key replaces the earlier one. Rows that fail
					// LoadFromXMLNode are skipped, such as nodes without the key attribute.
					mXmlDataDic[fileName][xmlData.MainKey] = xmlData;
				}
			}
			return true;
		}

        /// <summary>
        /// Same as _LoadFromXML, but without clearing. Channel rows add new keys and replace base
        /// rows that share a key.
        /// </summary>
        private bool _LoadFromXMLChannel(XmlFileName fileName, XmlNode rootNode)
        {
            if (!mXmlDataDic.ContainsKey(fileName))
            {
                mXmlDataDic.Add(fileName, new Dictionary<int, XmlData>());
            }

            XmlNodeList xmlInfos = rootNode.ChildNodes;

            for (int index = 0; index < xmlInfos.Count; index++)
            {
                XmlData xmlData = XmlDataCreator.CreateXmlData(fileName);

                if (xmlData != null && xmlData.LoadFromXMLNode(xmlInfos[index]))
                {
                    mXmlDataDic[fileName][xmlData.MainKey] = xmlData;
                }
            }
            return true;
        }
        #endregion

    }
}
