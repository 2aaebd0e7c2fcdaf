/*
 * Preloads game objects into the object cache pool by named group. At construction it reads
 * configs/ResPreload and maps each group name to a list of resource paths. Each path is later
 * swapped for its level-of-detail variant for the current quality model before being cached. Group
 * lookups and preloading share that one dictionary, which Dispose empties.
 */
namespace selneRo.GameLogic.Others.Precache
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using selneRo.DataManager.WeaponData;
    using selneRo.GameLogic.ConcreteCharactor.CharactorFactory;
    using selneRo.Generic.Assets.Scripts.Utility;
    using selneRo.DataManager.HeroSkins;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using xGameData.Charactor;
    using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
    using xGameEngine.FX;
    using xGameEngine.MemCache.GameObjectCachePool;
    using xGameUtility;
    using xGameUtility.Helper;

    public class PrecacheManager : TSingleton<PrecacheManager>, IDisposable
    {
        private Dictionary<string, List<string>> m_dicPrecacheResPath = new Dictionary<string, List<string>>();

        public PrecacheManager()
        {
            this._Init();
        }

        private void _Init()
        {
            XmlNodeList list = AssetFileReader.LoadConfigXmlNodeList("configs/ResPreload", "xml");
            if (list != null)
            {
                // Only the first node of the list is used as the root; without the file the map
                // stays empty and every group lookup finds nothing.
                this._LoadFromXML(list[0]);
            }
        }

        private void _LoadFromXML(XmlNode rootNode)
        {
            XmlNodeList childNodes = rootNode.ChildNodes;
            for (int i = 0; i < childNodes.Count; i++)
            {
                this._ParseNode(childNodes[i]);
            }
        }

        private void _ParseNode(XmlNode node)
        {
            string str = XMLDataHelper.Parse(node, "Name", string.Empty);
            if (!string.IsNullOrEmpty(str))
            {
                // Name may hold several names separated by '|', and all of them point to the same
                // list instance, so Name="A|B" makes groups A and B share one path list.
                // Dictionary.Add throws if a name already appeared in an earlier node.
                string[] strArray = str.Split(new char[] { '|' });
                List<string> list = new List<string>();
                for (int i = 0; i < strArray.Length; i++)
                {
                    this.m_dicPrecacheResPath.Add(strArray[i], list);
                }
                XmlNodeList childNodes = node.ChildNodes;
                for (int j = 0; j < childNodes.Count; j++)
                {
                    string item = XMLDataHelper.Parse(childNodes[j], "path", string.Empty);
                    // Child nodes with a missing or empty path attribute are skipped.
                    if (!string.IsNullOrEmpty(item))
                    {
                        list.Add(item);
                    }
                }
            }
        }

        public void Dispose()
        {
            this.m_dicPrecacheResPath.Clear();
        }

        public void getPrecacheResList(string strGroupName, out List<string> list)
        {
            // list is null when the group is unknown.
            this.m_dicPrecacheResPath.TryGetValue(strGroupName, out list);
        }

        public bool PrecachCharResource(int roleID)
        {
            DynamicCharactorData dynamicData = TSingleton<DynamicCharactorDataMgr>.GetInstance().GetData(roleID);
            if (dynamicData == null)
            {
                // Returns false only when no character data exists for roleID; the result of
                // caching the model itself is not returned.
                return false;
            }
            this.PrecachResource(dynamicData.Model);
            return true;
        }

        public bool PrecachResource(string strResPath)
        {
            // The path is first mapped to its level-of-detail variant for the current quality
            // model.
            string lodPath = TSingleton<LodResManager>.GetInstance().GetLodPath(strResPath, TSingleton<QualityManager>.GetInstance().QualityModel);
            return TSingleton<GameObjectCacheMgr>.GetInstance().PreCacheObject(lodPath);
        }

        public bool PrecachResourceGroup(string strGroupName)
        {
            List<string> list;
            if (this.m_dicPrecacheResPath.TryGetValue(strGroupName, out list))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    this.PrecachResource(list[i]);
                }
            }
            // Returns true even for an unknown group or when single items fail to cache.
            return true;
        }
    }
}
