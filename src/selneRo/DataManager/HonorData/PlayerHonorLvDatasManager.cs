/*
 * Reads honor level tables from language-specific XML files and maps a numeric honor or ladder
 * value to the level whose inclusive Min..Max band holds it. PlayerHonorData holds one row; the
 * manager keeps separate lists for the general honor table, the 5v5 ladder table, the CS table
 * stored as the 3v3 ladder, and a god list that LoadFormXMLToGod fills. Each by-value lookup scans
 * its list in file order and returns the first matching level, or 0 if none matches. The matching
 * by-level lookup then finds the row with that HonorLevel. The constructor and ReInit load the
 * general, 5v5 and CS files.
 */
#region using

using xGameUtility;
using xGameUtility.Helper;
using System.Collections.Generic;
using System.Xml;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Generic.Assets.Scripts.Utility;
#endregion

namespace selneRo.DataManager.HonorData
{
	/// <summary>
	/// One row of an honor table; every property is set only by LoadFromXML, and all four lists use
	/// this same row layout.
	/// </summary>
	public class PlayerHonorData
	{
		public PlayerHonorData()
		{
		}

		public int HonorLevel
		{
			private set { m_iHonorLevel = value; }
			get { return m_iHonorLevel; }
		}

        public int ZoneLevel
        {
            private set { m_iZoneLevel = value; }
            get { return m_iZoneLevel; }
        }

		private int m_iHonorLevel = 0;
        private int m_iZoneLevel = 0;

		public int MaxLimitation
		{
			private set { m_iHonorLimitMax = value; }
			get { return m_iHonorLimitMax; }
		}

		public int MinLimitation
		{
			private set { m_iHonorLimitMin = value; }
			get { return m_iHonorLimitMin; }
		}

	    public int MaxPlayerLimitation
	    {
	        private set { m_iMaxPlayerLimit = value; }
            get { return m_iMaxPlayerLimit; }
	    }

		public string Title
		{
			private set { m_strTitle = value; }
			get { return m_strTitle; }
		}

        public string ZoneTitle
        {
            private set { m_strZoneTile = value; }
            get { return m_strZoneTile; }
        }
        
 		public string Icon
		{
			private set{m_strIcon = value;}
			get{return m_strIcon;}
		}

		/// <summary>
		/// Inclusive bounds of this level's value band, read from the Min and Max attributes.
		/// </summary>
		private int m_iHonorLimitMin = 0;
		private int m_iHonorLimitMax = 0;
	    private int m_iMaxPlayerLimit = 0;

		private string m_strTitle = string.Empty;
		private string m_strIcon = string.Empty;
        private string m_strZoneTile = string.Empty;

		public void LoadFromXML(XmlNode rootNode)
		{
            HonorLevel = XMLDataHelper.Parse(rootNode, "Level", 0);
            m_iHonorLimitMin = XMLDataHelper.Parse(rootNode, "Min", 0);
            MaxLimitation = XMLDataHelper.Parse(rootNode, "Max", 0);
            MaxPlayerLimitation = XMLDataHelper.Parse(rootNode, "PlayerCount", 0);
            Title = XMLDataHelper.Parse(rootNode, "Title", string.Empty);
            Icon = XMLDataHelper.Parse(rootNode, "Icon", string.Empty);
            ZoneLevel =XMLDataHelper.Parse(rootNode, "ZoneLevel", 0);
            ZoneTitle = XMLDataHelper.Parse(rootNode, "ZoneTitle", string.Empty);
		}

        
	}

	public class PlayerHonorDataManager : TSingleton<PlayerHonorDataManager>, System.IDisposable
	{
		List<PlayerHonorData> m_listDatas = new List<PlayerHonorData>();

		/// <summary>
		/// Starts at 1 and is only ever raised while loading, so it is at least 1 and Dispose does
		/// not lower it.
		/// </summary>
		private int m_iMaxLevel = 1;

        /// <summary>
        /// Highest HonorLevel seen by LoadFormXMLToGod; like the ladder maxima it is never reset,
        /// so after ReInit it holds the highest level from any load.
        /// </summary>
        public int MaxGodLevel { get; private set; }

        private List<PlayerHonorData> mGodDatasList = new List<PlayerHonorData>();

        public int maxLadderLevel { get; private set; }
		private List<PlayerHonorData> mLadderDataList = new List<PlayerHonorData>();
		private List<PlayerHonorData> m3v3LadderDataList = new List<PlayerHonorData>();
        public int max33LadderLevel { get; private set; }
		public PlayerHonorDataManager()
		{
			_Init();
			_Init33Ladder();
		}

		public void Dispose()
		{
			// Only the lists are cleared; m_iMaxLevel and the three maximum-level properties keep
			// their values.
			m_listDatas.Clear();
            mGodDatasList.Clear();
			mLadderDataList.Clear();
			m3v3LadderDataList.Clear();
		}

		public void ReInit()
		{
			// Loads the CS table before the general and 5v5 tables; each loader writes only its
			// own list, so the order has no effect.
			Dispose();
			_Init33Ladder();
			_Init();
		}

		public PlayerHonorData GetLevelData(int iLevel)
		{
			return m_listDatas.Find((PlayerHonorData data) =>
				{
					return data.HonorLevel == iLevel;
				});
		}

		public int GetLevelByHonorValue(int iHonorValue)
		{
			// Returns the level of the first row whose band holds the value, both ends inclusive,
			// or 0 when none does. Example: rows 1 = 0..99 and 2 = 100..199 give 2 for 150 and 0
			// for 250.
			for (int i = 0; i < m_listDatas.Count; ++i)
			{
				if (iHonorValue >= m_listDatas[i].MinLimitation && iHonorValue <= m_listDatas[i].MaxLimitation)
				{
					return m_listDatas[i].HonorLevel;
				}
			}

			return 0;
		}

		public PlayerHonorData GetLevelDataByHonorValue(int iHonorValue)
		{
			// An unmatched value gives level 0, so the result is the row with HonorLevel 0 if the
			// table has one, otherwise null.
			int iLevel = GetLevelByHonorValue(iHonorValue);

			return GetLevelData(iLevel);
		}

		/// <summary>
		/// Highest HonorLevel in the general table, which is not the same as the row count.
		/// </summary>
		public int MaxLevel
		{
			get { return m_iMaxLevel; }
		}

        public PlayerHonorData GetGodDataByLevel(int level)
        {
            return mGodDatasList.Find((PlayerHonorData data) =>
            {
                return data.HonorLevel == level;
            });
        }

        /// <summary>
        /// Same first-match band scan as GetLevelByHonorValue, run over the god list.
        /// </summary>
        public int GetGodLevelByValue(int value)
        {
            int count = mGodDatasList.Count;
            for (int i = 0; i < count; i++)
            {
                // Both bounds come from mGodDatasList at the same index.
                if(value>=mGodDatasList[i].MinLimitation&&value<=mGodDatasList[i].MaxLimitation)
                {
                    return mGodDatasList[i].HonorLevel;
                }
            }
            return 0;
        }

        public PlayerHonorData GetGodDataByValue(int value)
        {
            int _level = GetGodLevelByValue(value);
            return GetGodDataByLevel(_level);
        }

		public PlayerHonorData GetLadderDataByLevel(int level)
		{
			return mLadderDataList.Find((PlayerHonorData data) =>
			{
				return data.HonorLevel == level;
			});
		}

		public PlayerHonorData Get33LadderDataByLevel(int level)
		{
			return m3v3LadderDataList.Find((PlayerHonorData data) =>
			{
				return data.HonorLevel == level;
			});
		}

		/// <summary>
		/// Same band scan over the 5v5 ladder list; where bands overlap, the earlier row wins.
		/// </summary>
		public int GetLadderLevelByValue(int value)
		{
			int count = mLadderDataList.Count;
			for (int i = 0; i < count; i++)
			{
                if (value >= mLadderDataList[i].MinLimitation && value <= mLadderDataList[i].MaxLimitation)
                {
                    return mLadderDataList[i].HonorLevel;
                }
            }
			return 0;
		}

		/// <summary>
		/// Same scan over the CS list that is stored as the 3v3 ladder.
		/// </summary>
		public int Get33LadderLevelByValue(int value)
		{
			int count = m3v3LadderDataList.Count;
			for (int i = 0; i < count; i++)
			{
                if (value >= m3v3LadderDataList[i].MinLimitation && value <= m3v3LadderDataList[i].MaxLimitation)
                {
                    return m3v3LadderDataList[i].HonorLevel;
                }
            }
			return 0;
		}

		public PlayerHonorData GetLadderDataByValue(int value)
		{
			int _level = GetLadderLevelByValue(value);
			return GetLadderDataByLevel(_level);
		}

		public PlayerHonorData Get33LadderDataByValue(int value)
		{
			int _level = Get33LadderLevelByValue(value);
			return Get33LadderDataByLevel(_level);
		}

		private void _Init()
		{
            string curLanguage = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();

            // Honor_ fills the general list and Honor_5V5_ the ladder list; a file that fails to
            // load leaves its list empty, so lookups on it return 0 or null.
            XmlNodeList ndList = AssetFileReader.LoadConfigXmlNodeList("configs/" + curLanguage + "/Honor_" + curLanguage, "xml");
            if (null != ndList)
                _LoadFromXML(ndList[0]);

            ndList = AssetFileReader.LoadConfigXmlNodeList("configs/" + curLanguage + "/Honor_5V5_" + curLanguage, "xml");
            if (null != ndList)
                LoadFromXMLToLadder(ndList[0]);
		}

        private void _Init33Ladder(){
            string curLanguage = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();

            XmlNodeList ndList = AssetFileReader.LoadConfigXmlNodeList("configs/" + curLanguage + "/Honor_CS_" + curLanguage, "xml");
 
            if (null != ndList)
                LoadFromXMLTo33Ladder(ndList[0]);

        }

		private void _LoadFromXML(XmlNode rootNode)
		{
			// Clearing first keeps a reload from appending duplicate rows.
			m_listDatas.Clear();

			XmlNodeList itemList = rootNode.ChildNodes;
			// Every child node becomes a row; no attribute is checked first.
			for (int index = 0; index < itemList.Count; index++)
			{
				PlayerHonorData data = new PlayerHonorData();

				data.LoadFromXML(itemList[index]);
				m_listDatas.Add(data);

				if (data.HonorLevel > m_iMaxLevel)
				{
					m_iMaxLevel = data.HonorLevel;
				}
			}   
		}
       
        /// <summary>
        /// Same pattern as the other loaders, writing mGodDatasList and MaxGodLevel.
        /// </summary>
        private void LoadFormXMLToGod(XmlNode rootNode)
        {
            mGodDatasList.Clear();
            XmlNodeList itemList = rootNode.ChildNodes;
            for (int index = 0; index < itemList.Count; index++)
            {
                PlayerHonorData data = new PlayerHonorData();

                data.LoadFromXML(itemList[index]);
                mGodDatasList.Add(data);

                if (data.HonorLevel > MaxGodLevel)
                {
                    MaxGodLevel = data.HonorLevel;
                }
            }
        }

		private void LoadFromXMLToLadder(XmlNode rootNode)
		{
			mLadderDataList.Clear();
			XmlNodeList itemList = rootNode.ChildNodes;
			for (int index = 0; index < itemList.Count; index++)
			{
				PlayerHonorData data = new PlayerHonorData();

				data.LoadFromXML(itemList[index]);
				mLadderDataList.Add(data);

				// maxLadderLevel starts at 0, so rows at levels 1..5 leave it at 5.
				if (data.HonorLevel > maxLadderLevel)
				{
					maxLadderLevel = data.HonorLevel;
				}
			}
		}

		private void LoadFromXMLTo33Ladder(XmlNode rootNode)
		{
			m3v3LadderDataList.Clear();
			XmlNodeList itemList = rootNode.ChildNodes;
			for (int index = 0; index < itemList.Count; index++)
			{
				PlayerHonorData data = new PlayerHonorData();

				data.LoadFromXML(itemList[index]);
				m3v3LadderDataList.Add(data);

				if (data.HonorLevel > max33LadderLevel)
				{
					max33LadderLevel = data.HonorLevel;
				}
			}
		}
	}
}
