/*
 * Stores a grid of shop item IDs read from XML, one inner list per line, together with a flat list
 * of every ID in read order. LoadFromXML fills both lists from the same nodes, so HasItemID and
 * DataByItemID agree after loading. ResetData replaces the two lists independently, so they can
 * differ afterwards. The indexer, LineItemCount and GetItemID return null or 0 for a line or row
 * index past the end.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using xGameUtility.Helper;

#region Using
#endregion

namespace selneRo.DataManager.Item
{

    public class BattleShowListData : IDisposable 
    {
        /// <summary>
        /// The outer list holds the lines; each inner list holds that line's item IDs in XML order.
        /// </summary>
        private List<List<int>> m_listAllItemIDs = new List<List<int>>();
	    /// <summary>
	    /// Flat list of every ID added by LoadFromXML, duplicates included.
	    /// </summary>
	    private List<int> m_ItemIDList = new List<int>();

        public BattleShowListData()
        {
            
        }
        public ShopItemData.ShopItemClass belongItemType
        {
            get;
            private set;
        }
        public int belongHeroID
        {
            get;
            private set;
        }

        public int LineCount
        {
            get
            {
                return m_listAllItemIDs.Count;
            }
        }

        public IList<int> this[int iIndex]
        {
            get
            {
                // Only an index past the end gives null; a negative index makes List throw.
                // Callers get a read-only view of the line.
                if (iIndex >= LineCount)
                {
                    return null;
                }
                return m_listAllItemIDs[iIndex].AsReadOnly();
            }
        }

        public void Dispose()
        {
            m_listAllItemIDs.Clear();
            m_ItemIDList.Clear();
        }

	    public bool DataByItemID(int ID)
	    {
		    for (int i = 0; i < m_ItemIDList.Count; i++)
		    {
		        if (m_ItemIDList[i] == ID)
		        {
		            return true;
		        }
		    }
		    return false;
	    }

        /// <summary>
        /// Appends to both lists without clearing them, so loading twice doubles the lines.
        /// </summary>
        internal void LoadFromXML(XmlNode rootNode)
        {
            if (null == rootNode)
            {
                return;
            }

            // FilterType is cast to ShopItemClass without a range check.
            belongItemType = (ShopItemData.ShopItemClass)XMLDataHelper.Parse(rootNode, "FilterType", 0);
            belongHeroID = XMLDataHelper.Parse(rootNode, "HeroID", 0);

	        int ID = 0;
            XmlNodeList lineList = rootNode.ChildNodes;
            for (int i = 0; i < lineList.Count; i++)
            {
                List<int> rowItemIDList = new List<int>();
                // Each child of a line node is one item; its ID goes into both that line and the
                // flat list.
                XmlNodeList itemRowList = lineList[i].ChildNodes;
                for (int j = 0; j < itemRowList.Count; j++)
                {
                    ID = XMLDataHelper.Parse(itemRowList[j], "ID", 0);
                    rowItemIDList.Add(ID);
	                m_ItemIDList.Add(ID);
                }
                m_listAllItemIDs.Add(rowItemIDList);
            }
        }

        public int LineItemCount(int iLineIndex)
        {
            if (iLineIndex >= m_listAllItemIDs.Count)
            {
                return 0;
            }
            return m_listAllItemIDs[iLineIndex].Count;
        }

        /// <summary>
        /// 0 is also the out-of-range result, so it cannot be told apart from a stored ID of 0.
        /// </summary>
        public int GetItemID(int iLineIndex, int iRowIndex)
        {
            if (iLineIndex >= m_listAllItemIDs.Count)
            {
                return 0;
            }
            if (iRowIndex >= m_listAllItemIDs[iLineIndex].Count)
            {
                return 0;
            }
            return m_listAllItemIDs[iLineIndex][iRowIndex];
        }

        public bool HasItemID(int iTemID)
        {
            for (int i = 0; i < m_listAllItemIDs.Count; i++)
            {
                for (int j = 0; j < m_listAllItemIDs[i].Count; j++)
                {
                    if (m_listAllItemIDs[i][j] == iTemID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the current lists, then keeps the caller's lists by reference, so later changes
        /// the caller makes to them show through here.
        /// </summary>
        public void ResetData(List<int> itemIdList, List<List<int>> listAllItemList)
        {
            m_listAllItemIDs.Clear();
	        m_ItemIDList.Clear();
            m_listAllItemIDs = listAllItemList;
	        m_ItemIDList = itemIdList;
        }

        internal void Print()
        {
            
        }
    }

}
