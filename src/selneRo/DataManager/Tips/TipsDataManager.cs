/*
 * Loads localized tip texts from configs/<language>/Tips_<language> and serves them by ID or by
 * type. Each record element becomes a TipsData, which reads its ID, its content and a
 * pipe-separated TypeId list. The manager keeps these in a dictionary keyed by the node's ID
 * attribute. Type queries scan every tip and test its TypeIDList, so their cost grows with the
 * number of tips.
 */
using System.Collections.Generic;
using System.Xml;

using System;

using selneRo.Generic.Assets.Scripts.Utility;

using selneRo.Project.Assets.Scripts.DataManager;

using xGameUtility;
using xGameUtility.Helper;
namespace selneRo.DataManager.Tips
{
    public class TipsData
    {
        /// <summary>
        /// TypeId may hold one number or several separated by '|', and parts that don't parse as
        /// int are dropped. Example: "2|x|7" gives [2, 7], "5" gives [5], and an empty or absent
        /// value gives an empty list.
        /// </summary>
        public TipsData(XmlNode node) 
        {
            ID = XMLDataHelper.Parse(node, "ID", 0);
            Content = XMLDataHelper.Parse(node, "Contents", string.Empty);
            string typeIDString = XMLDataHelper.Parse(node, "TypeId", string.Empty);
            mTypeIDs.Clear();
            if (typeIDString != string.Empty)
            {
                if (typeIDString.Contains("|"))
                {
                    string[] typeTempArray = typeIDString.Split('|');
                    for (int i = 0, imax = typeTempArray.Length; i < imax; i++)
                    {
                        int typeID = 0;
                        if (int.TryParse(typeTempArray[i], out typeID))
                        {
                            mTypeIDs.Add(typeID);
                        }
                    }
                }
                else
                {
                    int typeID = 0;
                    if (int.TryParse(typeIDString, out typeID))
                    {
                        mTypeIDs.Add(typeID);
                    }
                }
            }

        }

        public int ID { get; private set; }
        public string Content { get; private set; }
        List<int> mTypeIDs = new List<int>();
       /// <summary>
       /// Returns a read-only wrapper, so callers can't change the stored IDs through it.
       /// </summary>
       public IList<int> TypeIDList { get { return mTypeIDs.AsReadOnly(); } }


    }
    public class TipsDataManager : TSingleton<TipsDataManager>, IDisposable
    {
        public TipsDataManager()
        {
            if (!bInit)
            {
                Init();
            }
        }

        private bool bInit = false;
        #region UI Data
        Dictionary<int, TipsData> mTipsDataDic = new Dictionary<int, TipsData>();
        public TipsData GetData(int Id)
        {
            if (mTipsDataDic.ContainsKey(Id))
            {
                return mTipsDataDic[Id];
            }
            return null;
        }

        /// <summary>
        /// Counts the loaded tips; this is not the highest ID.
        /// </summary>
        public int TipsLength
        {
            get 
            {
                return mTipsDataDic.Count;
            }
        }

        /// <summary>
        /// Builds a new list on each call, in the dictionary's enumeration order.
        /// </summary>
        public List<TipsData> GetTipsListByTypeID(int TypeID)
        {
            List<TipsData> dataList = new List<TipsData>();
            foreach (TipsData item in mTipsDataDic.Values)
            {
                if (item != null && item.TypeIDList.Contains(TypeID))
                {
                    dataList.Add(item);
                }
            }
            return dataList;
        }

        #endregion
        public void ReInit()
        {
            // Clears first so old tips don't linger and the reloaded ones aren't rejected as
            // duplicates.
            mTipsDataDic.Clear();
            Init(); 
        }


        private void Init()
        {
            string strLanguage = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();
           
             XmlNodeList nodes = AssetFileReader.LoadConfigXmlNodeList("configs/"+strLanguage+"/" + "Tips_" + strLanguage, "xml");
          
            
            // A missing file leaves the table empty and bInit false.
            if (nodes == null)
                return;
            LoadFromXML(nodes[0]);
        }

        /// <summary>
        /// Only children whose ID attribute is above 0 are stored. On a repeated ID the first tip
        /// is kept and the repeat is logged.
        /// </summary>
        private void LoadFromXML(XmlNode rootNode)
        {
            XmlNodeList nodes = rootNode.ChildNodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Attributes["ID"] != null)
                {
                    int ID = System.Convert.ToInt32(nodes[i].Attributes["ID"].Value);
                    if (ID > 0)
                    {

                        TipsData state04Ele = new TipsData(nodes[i]);

                        if (!mTipsDataDic.ContainsKey(ID))
                        {
                            mTipsDataDic.Add(ID, state04Ele);
                        }
                        else
                        {
                            DevDebug.LogError("The ID " + ID + "have same element!");
                        }
                    }
                }
            }
            bInit = true;
        }


        /// <summary>
        /// Unlike ReInit, this does not reload, and bInit keeps its value.
        /// </summary>
        public void Dispose()
        {
            mTipsDataDic.Clear();
        }
    }
}
