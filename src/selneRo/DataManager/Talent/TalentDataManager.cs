/*
 * Loads talent definitions from the Ability XML config into an ID-keyed table and answers lookups
 * by talent, hero and cluster. Construction runs _Init. It first reads the per-language
 * Ability_Str strings into mDataString and then parses the RECORDS node, so each talent can copy
 * its Name and Description from the string table as it is created. While parsing, it tracks the
 * lowest and highest Cluster values as MinTalentRank and MaxTalentRank. Per-hero lists are built
 * on demand and cached. Dispose clears all three tables and the init flag, and ReInit uses it to
 * reload from scratch.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;

using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager;

using xGameUtility;
using xGameUtility.Helper;
namespace selneRo.DataManager.Talent
{
	public class TalentDataManager : TSingleton<TalentDataManager> ,IDisposable
	{
       
		const string FILE_NAME = "configs/Ability";
        public TalentDataManager()
		{
			_Init();
		}

		/// <summary>
		/// Set only after a full parse succeeds. While it is true, _Init returns at once without
		/// reloading.
		/// </summary>
		bool m_bInit = false;
        /// <summary>
        /// -1 means no Cluster has been seen yet, and the first parsed row replaces it.
        /// </summary>
        int mMinTalentRank = -1;
        public int MaxTalentRank { get; private set; }
        public int MinTalentRank { get { return mMinTalentRank; } private set { mMinTalentRank = value; } }

        /// <summary>
        /// On the first request, builds the hero's list by scanning all of mTalentDataDic and
        /// caches it in mTalentHeroDataDic. Later calls return that same list object, so a caller
        /// who changes it changes the cache. An unknown hero gets an empty list, which is also
        /// cached.
        /// </summary>
        public List<TalentData> GetDataListByHeroID(int heroId)
        {
            if (mTalentHeroDataDic.ContainsKey(heroId))
            {
                return mTalentHeroDataDic[heroId];
            }
            List<TalentData> tempTalentDataList = new List<TalentData>();
            foreach (KeyValuePair<int, TalentData> pair in mTalentDataDic)
            {
                if (pair.Value.HeroID == heroId)
                {
                    tempTalentDataList.Add(pair.Value);
                }
            }
            mTalentHeroDataDic.Add(heroId, tempTalentDataList);
            return tempTalentDataList;
        }
        /// <summary>
        /// Filters the hero's cached list into a fresh list on each call, keeping the cached list's
        /// order.
        /// </summary>
        public List<TalentData> GetDataListByCluster(int heroId, int cluster)
        {
            List<TalentData> ataList = new List<TalentData>();
            List<TalentData> eatList = GetDataListByHeroID(heroId);
            for (int i = 0, imax = eatList.Count; i < imax; i++)
            { 
				if(eatList[i].Cluster==cluster)
					ataList.Add(eatList[i]);
            }
            return ataList;
        }
        public TalentData GetDataByTalentID(int talentId)
        {
            if (mTalentDataDic.ContainsKey(talentId))
            {
                return mTalentDataDic[talentId];
            }
            return null;
        }

        /// <summary>
        /// Unknown talent IDs give 0.
        /// </summary>
        public int GetDepleteCountByTalentID(int talentId)
        {
            TalentData Data = GetDataByTalentID(talentId);
            if (Data != null)
            {
                return Data.DepleteCount;
            }
             
            return 0;
        }
		
        /// <summary>
        /// Returns -1 for an unknown talent ID, unlike the 0 from GetDepleteCountByTalentID.
        /// </summary>
        public int GetConditionByTalentID(int talentId)
        {
            TalentData Data = GetDataByTalentID(talentId);

            if (Data != null)
            {
                return Data.Condition;
            }
	
            return -1;
        }
		
		
		/// <summary>
		/// Dispose clears m_bInit, so the following _Init does a real reload instead of returning
		/// early.
		/// </summary>
		public bool ReInit()
        {
            Dispose();

			return _Init();
        }

		
		bool _Init()
		{
			if ( m_bInit )
				return true;

            string strLanguage=xGameUtility.TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();
            // The strings are loaded before the talent records so their names can be filled in,
            // from a path of the form configs/<language>/Ability_Str_<language>. If the string
            // file is missing, it is skipped and talents get no names from this table.
            XmlNodeList xmlnodeListString = AssetFileReader.LoadConfigXmlNodeList("configs/" + strLanguage + "/" + "Ability_Str_"+strLanguage, "xml");
            if (xmlnodeListString != null)
            {
                _loadStringXML(xmlnodeListString[0]);
            }


			// load file
			XmlDocument xmldoc = new XmlDocument();
			
			MemoryStream stream = AssetFileReader.LoadFile(FILE_NAME,"xml");
			XmlReader xmlr = XmlReader.Create(stream);
			try
			{
				// Parse errors are caught, logged and reported as false, and m_bInit stays unset.
				xmldoc.Load(xmlr);
				xmlr.Close();
			}
			catch ( Exception e )
			{
				DevDebug.LogError(string.Format("Error loading config/{0}:\n {1}", FILE_NAME, e));
				return false;
			}
			
			XmlNodeList xmlnodelist = xmldoc.GetElementsByTagName("RECORDS");
			if ( xmlnodelist == null )
			{
				DevDebug.LogError(string.Format("config/{0} failed to find RECORDS node", FILE_NAME));
				return false;
			}
			
			// An empty match also fails, but it is logged as a normal message rather than an
			// error.
			if ( xmlnodelist.Count <= 0 )
			{
				DevDebug.Log(string.Format("config/{0} failed to find RECORDS node", FILE_NAME));
				return false;
			}
			// Only the first RECORDS element is read.
			return _LoadFromXML(xmlnodelist[0]);
		}
	    Dictionary<int, TalentData> mTalentDataDic = new Dictionary<int, TalentData>();
        Dictionary<int, List< TalentData>> mTalentHeroDataDic = new Dictionary<int, List<TalentData>>();
        Dictionary<int, TalentDataString> mDataString = new Dictionary<int, TalentDataString>();
		

        /// <summary>
        /// Children without a TalentId attribute are skipped. A repeated TalentId makes
        /// Dictionary.Add throw.
        /// </summary>
        private void _loadStringXML(XmlNode ppnode)
        {
            XmlNodeList xmlNodelist = ppnode.ChildNodes;
            for (int i = 0; i < xmlNodelist.Count; i++)
            {
                if (xmlNodelist[i].Attributes["TalentId"] != null)
                {
                    int id = Convert.ToInt32(xmlNodelist[i].Attributes["TalentId"].Value);
                    TalentDataString Data = new TalentDataString(xmlNodelist[i]);
                    mDataString.Add(id, Data);
                }
               
            }
        }
		

        /// <summary>
        /// Each child row is expected to carry TalentId and Cluster attributes. Rows with a
        /// TalentId of 0 or less are not stored, but their Cluster still counts toward the rank
        /// bounds.
        /// </summary>
        bool _LoadFromXML(XmlNode ppnode)
        {
			TalentData Data = null;
            XmlAttribute attrib = null;
            XmlNodeList xmlNodelist = ppnode.ChildNodes;
            for (int i = 0, imax = xmlNodelist.Count; i < imax; i++)
            {
                XmlNode xmlNode = xmlNodelist[i];

                attrib = xmlNode.Attributes["TalentId"];

                int talentId = System.Convert.ToInt32(attrib.Value);
                if (talentId > 0)
                {
                    Data = new TalentData(xmlNode);

                    if (mDataString.ContainsKey(talentId))
                    {
                        Data.Name = mDataString[talentId].Name;
                        Data.Description = mDataString[talentId].Des;

                    }
                    // TalentIds must be unique, because Add throws on a repeat.
                    mTalentDataDic.Add(talentId, Data);
                }

                // Example: Cluster values 3, 1, 5 give MinTalentRank 1 (set to 3, then lowered to
                // 1) and MaxTalentRank 5. MaxTalentRank starts at 0, so it stays 0 if no row
                // exceeds 0.
                int SetTemp = System.Convert.ToInt32(xmlNode.Attributes["Cluster"].Value);
                if (MaxTalentRank < SetTemp)
                    MaxTalentRank = SetTemp;

           
                if(mMinTalentRank<0)
                    mMinTalentRank=SetTemp;
                else if(mMinTalentRank>SetTemp)
                    mMinTalentRank=SetTemp;

            }
			m_bInit = true;
			return true;
        }



        /// <summary>
        /// Also empties the hero cache. Lists handed out earlier stay intact but are no longer the
        /// cached ones.
        /// </summary>
        public void Dispose() 
        {
            mTalentDataDic.Clear();
            mTalentHeroDataDic.Clear();
            mDataString.Clear();
            m_bInit = false; 
        }
	}
}
