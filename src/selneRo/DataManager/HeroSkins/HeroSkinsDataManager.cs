/*
 * Loads hero skins from a shared skins XML config, takes their names and descriptions from a
 * per-language string XML, and answers lookups by skin ID, hero ID and skin type. The constructor
 * runs _Init, which fills the id-keyed string table first so that each skin built from the config
 * can take its Name and Description from it. Most lookups first pass the full list through
 * HeroSkinListByFunc, which keeps only skins that pass store or ownership checks, and store that
 * result in m_listOnUseDatas. That cached result is reused only once bSkinFunc is set, which
 * happens only when store data was available; Dispose clears the flag so the next lookup filters
 * again.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using xGameUtility;
using xGameUtility.Helper;

#endregion

namespace selneRo.DataManager.HeroSkins
{
    public class HeroSkinsDataManager : TSingleton<HeroSkinsDataManager>, IDisposable
    {
        /// <summary>
        /// Set once HeroSkinListByFunc has filtered against a non-null store list; while false,
        /// every filtered lookup rebuilds m_listOnUseDatas.
        /// </summary>
        private bool bSkinFunc;

        /// <summary>
        /// Every skin parsed from the skins config, in file order and unfiltered; GetIndexByID and
        /// GetDataByIndex read it directly.
        /// </summary>
        List<HeroSkinsData> m_listDatas = new List<HeroSkinsData>();

        /// <summary>
        /// Filtered subset produced by HeroSkinListByFunc; the other lookups search only this list,
        /// so a skin missing here is reported as not found.
        /// </summary>
        List<HeroSkinsData> m_listOnUseDatas = new List<HeroSkinsData>();

        /// <summary>
        /// Localized Name/Des entries keyed by the integer Id attribute; the first entry for an id
        /// wins and later duplicates are skipped.
        /// </summary>
        private Dictionary<int, DynamicCharactorDataString> m_listDatasString = new Dictionary<int, DynamicCharactorDataString>();

        public HeroSkinsDataManager()
        {
            _Init();
        }

        public void Dispose()
        {
            // m_listDatasString is left as is, so after ReInit the strings already held for an id
            // are kept and the new file's entries for that id are skipped.
            m_listDatas.Clear();
            m_listOnUseDatas.Clear();
            bSkinFunc = false;
        }

        /// <summary>
        /// Clears the skin lists and the filter flag, then reloads both XML files using the
        /// language name current at that moment.
        /// </summary>
        public void ReInit()
        {
            Dispose();
            _Init();
        }

        public IList<HeroSkinsData> GetAllData()
        {
            return m_listDatas.AsReadOnly();
        }

        public HeroSkinsData GetDataByID(int iID)
        {
            HeroSkinsData data = null;
            // m_listDatas is created with the field and only cleared, never set to null, so in
            // practice this re-filters whenever bSkinFunc is false.
            if (null != m_listDatas && !bSkinFunc)
            {
                m_listOnUseDatas = HeroSkinListByFunc(m_listDatas);
            }
            // Returns the first filtered skin with this ID, or null if the filter dropped it or it
            // was never loaded.
            for (int i = 0; i < m_listOnUseDatas.Count; i++)
            {
                data = m_listOnUseDatas[i];

                if (data.ID == iID)
                {
                    return data;
                }
            }
            return null;
        }
        public HeroSkinsData GetDataByHeroAndID(int iID, int heriID)
        {
            HeroSkinsData data = null;
            if (null != m_listDatas && !bSkinFunc)
            {
                m_listOnUseDatas = HeroSkinListByFunc(m_listDatas);
            }
            for (int i = 0; i < m_listOnUseDatas.Count; i++)
            {
                data = m_listOnUseDatas[i];
                // Both the hero and the skin ID must match; the first such entry in config order
                // is returned.
                if (data.HeroID == heriID && data.ID == iID)
                {
                    return m_listOnUseDatas[i];
                }
            }
            return null;
        }

        public HeroSkinsData GetDataByHeroID(int heriID)
        {
            HeroSkinsData data = null;
            if (null != m_listDatas && !bSkinFunc)
            {
                m_listOnUseDatas = HeroSkinListByFunc(m_listDatas);
            }
            for (int i = 0; i < m_listOnUseDatas.Count; i++)
            {
                data = m_listOnUseDatas[i];
                // Returns the hero's first filtered skin in config order, which need not be the
                // one with SkinType 1.
                if (data.HeroID == heriID)
                {
                    return m_listOnUseDatas[i];
                }
            }
            return null;
        }

        public HeroSkinsData GetDefaultDataByHeroID(int heriID)
        {
            HeroSkinsData data = null;
            if (null != m_listDatas && !bSkinFunc)
            {
                m_listOnUseDatas = HeroSkinListByFunc(m_listDatas);
            }
            for (int i = 0; i < m_listOnUseDatas.Count; i++)
            {
                data = m_listOnUseDatas[i];
                // Matches the hero's skin whose SkinType is 1, the same test GetHeroDefaultSkinID
                // uses.
                if (data.HeroID == heriID && 1 == data.SkinType)
                {
                    return m_listOnUseDatas[i];
                }
            }
            return null;
        }

        /// <summary>
        /// As an iterator, nothing here runs, including the re-filter, until the caller first calls
        /// MoveNext, and items come out typed as object.
        /// </summary>
        public IEnumerator GetSkinsDataByHeroID(int heriID)
        {
            if (null != m_listDatas && !bSkinFunc)
            {
                m_listOnUseDatas = HeroSkinListByFunc(m_listDatas);
            }
            for (int iIndex = 0; iIndex < m_listOnUseDatas.Count; ++iIndex)
            {
                if (m_listOnUseDatas[iIndex].HeroID == heriID)
                {
                    yield return m_listOnUseDatas[iIndex];
                }
            }
        }

        /// <summary>
        /// Returns the SkinType of the first unfiltered skin with this ID, not its position; -1
        /// when no skin has the ID.
        /// </summary>
        public int GetIndexByID(int iID)
        {
            HeroSkinsData data = null;
            for (int i = 0; i < m_listDatas.Count; i++)
            {
                data = m_listDatas[i];

                if (data.ID == iID)
                {
                    return m_listDatas[i].SkinType;
                }
            }
            return -1;
        }

        /// <summary>
        /// Searches the unfiltered list for the hero's skin whose SkinType equals index, so it can
        /// return skins the filter would hide.
        /// </summary>
        public HeroSkinsData GetDataByIndex(int index, int heroID)
        {
            HeroSkinsData data = null;
            for (int i = 0; i < m_listDatas.Count; i++)
            {
                data = m_listDatas[i];
                if (data.HeroID == heroID && data.SkinType == index)
                {
                    return m_listDatas[i];
                }
            }
            return null;
        }

        public int GetHeroDefaultSkinID(int heroRoleID)
        {
            if (null != m_listDatas && !bSkinFunc)
            {
                m_listOnUseDatas = HeroSkinListByFunc(m_listDatas);
            }
            // List.Find returns null when nothing matches, which maps to -1 below.
            HeroSkinsData result = m_listOnUseDatas.Find((HeroSkinsData item) =>
            {
                return heroRoleID == item.HeroID && 1 == item.SkinType;
            });

            if (null != result)
            {
                return result.ID;
            }
            return -1;
        }

        public int GetHeroRoleIdBySkinId(int skinId)
        {
            if (null != m_listDatas && !bSkinFunc)
            {
                m_listOnUseDatas = HeroSkinListByFunc(m_listDatas);
            }
            // Matched against the filtered list, so a skin hidden by the filter gives -1 just like
            // an unknown ID.
            HeroSkinsData result = m_listOnUseDatas.Find((HeroSkinsData item) =>
            {
                return skinId == item.ID;
            });

            if (null != result)
            {
                return result.HeroID;
            }
            return -1;
        }

        public List<HeroSkinsData> GetHeroSkinList(int heroRoleId)
        {
            if (null != m_listDatas && !bSkinFunc)
            {
                m_listOnUseDatas = HeroSkinListByFunc(m_listDatas);
            }
            // A new list on each call, so callers can change it without touching m_listOnUseDatas.
            List<HeroSkinsData> result = new List<HeroSkinsData>();
            for (int i = 0; i < m_listOnUseDatas.Count; i++)
            {
                if (m_listOnUseDatas[i].HeroID == heroRoleId)
                {
                    result.Add(m_listOnUseDatas[i]);
                }
            }
            return result;
        }

        private void _Init()
        {
            string curLanguage = TSingleton<LanguageManager>.GetInstance().GetCurLanguageName();

            // The string file is optional: when it does not load, each skin keeps the Name and
            // Description its own LoadFromXML set.
            XmlNodeList rootNodeList = AssetFileReader.LoadConfigXmlNodeList("configs/" + curLanguage + "/Skins_Str_" + curLanguage, "xml");
            if (rootNodeList != null)
            {
                _loadStringXML(rootNodeList[0]);
            }

            // Without the skins config the manager stays empty and every lookup returns null, -1
            // or an empty result.
            XmlNodeList nodeList = AssetFileReader.LoadConfigXmlNodeList("configs/Skins", "xml");
            if (null == nodeList)
            {
                return;
            }
            _LoadFromXML(nodeList[0]);
        }


        private void _loadStringXML(XmlNode rootnode)
        {
            XmlNodeList charactorList = rootnode.ChildNodes;
            for (int index = 0; index < charactorList.Count; index++)
            {
                // Children without an Id attribute are skipped; Convert.ToInt32 throws
                // FormatException on a non-numeric Id.
                if (charactorList[index].Attributes["Id"] != null)
                {
                    int id = Convert.ToInt32(charactorList[index].Attributes["Id"].Value);
                    if (m_listDatasString.ContainsKey(id))
                    {
                        continue;
                    }
                    else
                    {
                        // The key comes from the Id attribute, while DynamicCharactorDataString
                        // reads its own ID from the lower-case id attribute.
                        m_listDatasString.Add(id, new DynamicCharactorDataString(charactorList[index]));
                    }
                }
            }
        }

        private void _LoadFromXML(XmlNode rootNode)
        {
            XmlNodeList heroSkinList = rootNode.ChildNodes;
            for (int index = 0; index < heroSkinList.Count; index++)
            {
                // Only children that have an Id attribute become skins; the id parsed here is used
                // only to find the localized strings.
                if (heroSkinList[index].Attributes["Id"] != null)
                {
                    int id = Convert.ToInt32(heroSkinList[index].Attributes["Id"].Value);
                    HeroSkinsData data = new HeroSkinsData();
                    data.LoadFromXML(heroSkinList[index]);
                    if (m_listDatasString.ContainsKey(id))
                    {
                        data.Name = m_listDatasString[id].Name;
                        data.Description = m_listDatasString[id].Des;
                    }
                    m_listDatas.Add(data);
                }
            }
        }

        private List<HeroSkinsData> HeroSkinListByFunc(List<HeroSkinsData> skinList)
        {
            List<HeroSkinsData> list = new List<HeroSkinsData>();
            list.Clear();

            IList<StoreItem> ve = GameStoreDataManager.GetInstance().GetItemTypeList(StoreItem.BelongingType.Skin);
            if (null == skinList)
            {
                return null;
            }
            // Without store data, keep SkinType 1 skins plus the skins in the user's owned list;
            // bSkinFunc stays false, so the next lookup filters again.
            if (null == ve)
            {
                List<int> skins = UserData.GetInstance().GetAllSkins();
                for (int i = 0; i < skinList.Count; ++i)
                {
                    if (skinList[i].SkinType == 1)
                    {
                        list.Add(skinList[i]);
                    }
                    else if (skins.Contains(skinList[i].ID))
                    {
                        list.Add(skinList[i]);
                    }
                }
                return list;
            }

            // With store data, a skin is kept when some non-null store item has its ID, or is any
            // item at all for a SkinType 1 skin, and that item is on sale or has an off-sale text
            // that is neither empty nor "0".
            for (int sI = 0; sI < skinList.Count; sI++)
            {
                for (int vI = 0; vI < ve.Count; vI++)
                {
                    if (null != ve[vI] && null != skinList[sI])
                    {
                        if (skinList[sI].ID == ve[vI].ItemID || skinList[sI].SkinType == 1)
                        {
                            // Example: skin 5 with item ItemID 5, OnSell 0 and OffSellDesc "0" is
                            // dropped; with any other non-empty OffSellDesc it is kept. The break
                            // stops at the first passing item, so each skin is added once.
                            if (ve[vI].OnSell != 0 || ("0" != ve[vI].OffSellDesc && !string.IsNullOrEmpty(ve[vI].OffSellDesc)))
                            {
                                list.Add(skinList[sI]);
                                break;
                            }
                        }
                    }
                }
            }
            // Marks the store-based result as final; only Dispose, directly or through ReInit,
            // clears this flag.
            bSkinFunc = true;
            return list;
        }

        /// <summary>
        /// Counts the SkinType 1 entries in the given list; a null list throws.
        /// </summary>
        private int GetDefaultSkinCount(List<HeroSkinsData> skinList)
        {
            List<HeroSkinsData> list = new List<HeroSkinsData>();
            for (int i = 0; i < skinList.Count; i++)
            {
                if (skinList[i].SkinType == 1)
                {
                    list.Add(skinList[i]);
                }
            }
            return list.Count;
        }
    }

    public class DynamicCharactorDataString
    {
        public DynamicCharactorDataString(XmlNode node)
        {
            ID = XMLDataHelper.Parse(node, "id", 0);
            Name = XMLDataHelper.Parse(node, "Name", string.Empty);
            Des = XMLDataHelper.Parse(node, "Des", string.Empty);
        }

        public int ID { get;  set; }
        public string Name { get;  set; }
        public string Des { get;  set; }
    }
}
