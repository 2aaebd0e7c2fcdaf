/*
 * Holds the gem table rows loaded from the Spell XML file and finds the row for an item ID. Every
 * row is accepted by the filter.
 */
using System;
using System.Collections.Generic;
using selneRo.DataManager.Others;
using selneRo.DataManager.Gem;
using xGameUtility;

namespace selneRo.GameLogic.Others.GemSystem
{
    public class GemDataMgr : IDisposable
    {
        private List<GemData> mDataList = new List<GemData>();

        public GemDataMgr()
        {}

        private static XmlDataManager.XmlDataFilter<GemData> sFilterFunc = (data) => {
            return true;
        };

        /// <summary>
        /// Nothing is loaded until Init runs. Before that, GetGemData finds nothing and returns
        /// null.
        /// </summary>
        internal void Init()
        {
            mDataList = TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<GemData>(XmlFileName.Spell, sFilterFunc);
        }

        /// <summary>
        /// Returns the first row whose itemID matches, or null when none does.
        /// </summary>
        public GemData GetGemData(int itemId)
        {
            return mDataList.Find(
                (data) =>
                {
                    return (data.itemID == itemId);
                });
        }

        public void Dispose()
        {
            mDataList.Clear();
        }

    }
}
