/*
 * Search entry that pairs a node ID with its F cost, built on TPoolClass so entries can be taken
 * with AutoCreate(i, f) and wiped with Clear. CompareTo and SortOnFvalue both order entries by F
 * alone, in ascending order, so the lowest cost sorts first. Fv plays no part in either
 * comparison.
 */
using System;
using System.Collections.Generic;
using xGameUtility;

namespace xPathfind
{
    public class NodeSearch : TPoolClass<NodeSearch>, IClear, IComparable<NodeSearch>
    {

        int id;              //节点ID
        public int F;        //F代价值
        public float Fv;

        public NodeSearch()
        {

        }

        public NodeSearch(int i, int f)
        {
            id = i;
            F = f;
        }

        /// <summary>
        /// Sets only Fv. F stays 0, so both comparisons treat this entry as having cost 0.
        /// </summary>
        public NodeSearch(int i, float f)
        {
            id = i;
            Fv = f;
        }

        public int ID
        {
            get { return id; }
            private set { id = value; }
        }

        #region IPool 成员
        public static void TestRecycle(NodeSearch pNode)
        {
            CheckRecycle(pNode, true);
        }

        public static NodeSearch AutoCreate(int i, int f)
        {
            NodeSearch a = NodeSearch.AutoCreate();
            a.setParam(i, f);
            return a;
        }

        ///
        /// 设置NodeSearch的参数
        /// 
        private void setParam(int i, int f)
        {
            id = i;
            F = f;
            Fv = 0;
        }

        #endregion

        #region IClear 成员

        public void Clear()
        {
            id = 0;
            F = 0;
            Fv = 0;
        }

        #endregion

        #region IComparable<NodeSearch> 成员

        public int CompareTo(NodeSearch b)
        {
            return F.CompareTo(b.F);
        }
        #endregion
    }

    public class SortOnFvalue : IComparer<NodeSearch>
    {
        #region IComparer<NodeSearch> 成员

        /// <summary>
        /// Example: an F of 24 against an F of 30 returns -1, placing the 24 entry first. Equal F
        /// values return 0, with no tie-break on ID.
        /// </summary>
        public int Compare(NodeSearch a, NodeSearch b)
        {
            if (a.F > b.F) return 1;
            if (a.F < b.F) return -1;
            return 0;
        }

        #endregion
    }
}
