/*
 * Loads the localized UI string table and returns text by numeric ID. Init first reads
 * configs/<language>/UIString_<language> into mDicUIStringData. If a channel file named with the
 * language and LanguageManager's ChannelId exists, it is read next, and its entries replace base
 * strings that have the same ID. The base file must load first, because channel entries only
 * overwrite IDs that already exist.
 */
using System.Collections.Generic;
using System.Xml;

using System;

using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;

using xGameUtility.Helper;



namespace selneRo.DataManager.UIString
{
    public class UIStringData
    {
        public UIStringData(XmlNode node)
        {
            ID = XMLDataHelper.Parse(node, "ID", 0);
            Content = XMLDataHelper.Parse(node, "Contents", string.Empty);
            // Turns each literal backslash-n pair from the XML into a real newline.
            Content = Content.Replace("\\n", "\n");
        }

        public int ID { get; private set; }
        public string Content { get; private set; }
    }


    public class UIStringDataManager : TSingleton<UIStringDataManager>, IDisposable
    {
        bool m_bInit = false;

        public UIStringDataManager()
        {
            Init();
        }

        /// <summary>
        /// Returns false if the base file is missing, and in that case the channel file is not
        /// read.
        /// </summary>
        public bool Init()
        {
			if ( m_bInit )
				return true;

            string strLanguage = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();
            XmlNodeList nodes = AssetFileReader.LoadConfigXmlNodeList("configs/"+strLanguage+"/"+"UIString_"+strLanguage, "xml");
        
			if ( nodes == null )
                return false;
		
			if ( !_LoadFromXML(nodes[0]) )
				return false;

            // The channel file is optional, and its absence does not make Init fail.
            nodes = AssetFileReader.LoadConfigXmlNodeList("configs/" + strLanguage + "/" + "UIString_" + strLanguage + "_" + TSingleton<LanguageManager>.GetInstance().ChannelId, "xml");
            if (nodes != null)
				_LoadFromXMLChannel(nodes[0]);
            return true;
        }

        Dictionary<int, UIStringData> mDicUIStringData = new Dictionary<int, UIStringData>();
		
		/// <summary>
		/// Resets the flag first, because otherwise Init would return at once.
		/// </summary>
		public bool ReInit()
		{
			m_bInit = false;

			mDicUIStringData.Clear ();

			return Init();
		}


        /// <summary>
        /// Stores IDs above 0. IDs must be unique, since Add throws on a repeat.
        /// </summary>
        bool _LoadFromXML(XmlNode rootNode)
        {
            UIStringData uiStrData;
            XmlNode uiStrDataNode;
            XmlAttribute attrib = null;
            XmlNodeList nodes = rootNode.ChildNodes;
            for (int i = nodes.Count, n = 0; n < i; n++)
            {
                uiStrDataNode = nodes[n];

				attrib = uiStrDataNode.Attributes["ID"];

				int uiID = System.Convert.ToInt32(attrib.Value);
				if (uiID > 0)
                {
                    uiStrData = new UIStringData(uiStrDataNode);
					mDicUIStringData.Add(uiID, uiStrData);
				}
            }
			m_bInit = true;
			return true;
        }
		
		/// <summary>
		/// An ID absent from the base table is logged and ignored, so a channel file can replace
		/// strings but never add new ones.
		/// </summary>
		bool _LoadFromXMLChannel(XmlNode rootNode)
        {
			UIStringData uiStrData;
			XmlNode uiStrDataNode ;
			XmlAttribute attrib=null;
			XmlNodeList nodes = rootNode.ChildNodes ;
			for ( int i = nodes.Count ,n=0; n < i; n ++)
	        {
				uiStrDataNode=nodes[n];
				
				attrib= uiStrDataNode.Attributes["ID"];
				
				
				int uiID = System.Convert.ToInt32( attrib.Value);
				if ( uiID > 0 )
				{
					uiStrData = new UIStringData( uiStrDataNode ) ;
					if(mDicUIStringData.ContainsKey(uiID))
					{
						mDicUIStringData[uiID]=uiStrData;
					}
					else
					{
						DevDebug.LogError("UIStringDataChannel ID " + uiID + "not have same element!");
					}
				}
			}
			m_bInit = true;
			return true;
        }

        /// <summary>
        /// data is null when the ID is not found.
        /// </summary>
        public bool GetData(int id, ref UIStringData data)
        {
            return mDicUIStringData.TryGetValue(id, out data);
        }

		/// <summary>
		/// Gives an empty string for an unknown ID.
		/// </summary>
		public string GetString( int id) 
		{
			UIStringData uiString = null;
			mDicUIStringData.TryGetValue(id, out uiString);
			return uiString == null ? string.Empty : uiString.Content;
		}
		
		public void Dispose() { mDicUIStringData.Clear(); }
	}
}
