/*
 * Holds the menu entries read from the UIMenu XML config and answers filtered and sorted queries
 * over them. UIMenuData reads its fields from one record node through the XmlData base, keyed on
 * the ID attribute. The manager takes every record from XmlDataManager once, at construction, and
 * afterwards only reads mDataList.
 */
using System.Collections.Generic;
using System.Xml;

using selneRo.DataManager.Others;
using selneRo.GameLogic.UILogic;
using xGameUtility.Helper;



namespace selneRo.DataManager.UI
{
    public class UIMenuData : XmlData
    {
        public enum MenuType
        {
            Store = 0,
        }

        public enum StoreItemType
        {
            None = 0,

            Recommend = 1,
            Hero = 2,
            Weapon = 3,
            Gem = 4,
            Decoration = 5,
            LuckyPackage = 6,
            Package = 7,
            Cloud = 8,
        }

        public int menuType { get; private set; }
        public int nameID { get; private set; }
        public int position { get; private set; }
        /// <summary>
        /// Resolved through UIStringHelper on every read, so it follows whatever string table is
        /// currently loaded.
        /// </summary>
        public string name { get { return UIStringHelper.GetUIStringInfo(nameID); } }
        public int itemType { get; private set; }

        protected override string MainKeyName
        {
            get { return "ID"; }
        }

        /// <summary>
        /// Missing attributes default to 0, which for menuType matches MenuType.Store.
        /// </summary>
        protected override bool LoadAttributesFromXMLNode(XmlNode node)
        {
            menuType = XMLDataHelper.Parse(node, "Menu", 0);
            nameID = XMLDataHelper.Parse(node, "NameID", 0);
            position = XMLDataHelper.Parse(node, "Position", 0);
            itemType = XMLDataHelper.Parse(node, "ItemType", 0);
            return true;
        }
    }

    public class UIMenuDataManager : xGameUtility.TSingleton<UIMenuDataManager>, System.IDisposable
    {
        public delegate bool FilterMenu(UIMenuData menu);

        public UIMenuDataManager()
        {
            Init();
        }

        void Init()
        {
            // The always-true filter keeps every UIMenu record.
            mDataList = xGameUtility.TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<UIMenuData>(XmlFileName.UIMenu,
                (UIMenuData data) =>
                {
                    return true;
                });
        }

        /// <summary>
        /// A null filter gives null rather than an empty list. Otherwise the matches come back in
        /// load order.
        /// </summary>
        public List<UIMenuData> GetMenuDataListByFunc(FilterMenu filterFunc)
        {
            if (filterFunc == null)
                return null;

            List<UIMenuData> retDataList = new List<UIMenuData>();

            for (int i = 0; i < mDataList.Count; i++)
            {
                if (filterFunc(mDataList[i]))
                    retDataList.Add(mDataList[i]);
            }

            return retDataList;
        }

        /// <summary>
        /// Returns the first match in load order, or null if nothing matches.
        /// </summary>
        public UIMenuData GetMenuDataByFunc(FilterMenu filterFunc)
        {
            if (filterFunc == null)
                return null;

            for (int i = 0; i < mDataList.Count; i++)
            {
                if (filterFunc(mDataList[i]))
                    return mDataList[i];
            }

            return null;
        }

        /// <summary>
        /// Example: entries with positions 3, 1, 2 come back as 1, 2, 3. List.Sort is not stable,
        /// so entries with equal positions may come back in any order.
        /// </summary>
        public List<UIMenuData> GetMenuList(UIMenuData.MenuType type)
        {
            List<UIMenuData> list = new List<UIMenuData>();
            for (int i = 0; i < mDataList.Count; i++)
            {
                if (mDataList[i].menuType == (int)type)
                    list.Add(mDataList[i]);
            }

            list.Sort((UIMenuData a, UIMenuData b) =>
                {
                    return a.position.CompareTo(b.position);
                });

            return list;
        }

        List<UIMenuData> mDataList = new List<UIMenuData>();

        public void Dispose()
        {
            mDataList.Clear();
        }
    }
}
