/*
 * Loads nationality entries from XML data when the manager is constructed and indexes them by the
 * first character of countryName. mDataList keeps the entries whose ID is above zero. mDataDic
 * groups them by first character, with no repeated IDs within a group. GetDataListByAlpha returns
 * one group, and GetDataListByID scans the full list. ReInit clears the index and reloads both.
 */
using System;
using System.Collections.Generic;
using selneRo.DataManager.Nationality;
using xGameUtility;
using UnityEngine;
using selneRo.DataManager.Others;

namespace selneRo.GameLogic.Others
{
    public class NationalityManager : TSingleton<NationalityManager>,IDisposable
    {
        Dictionary<char, List<NationalityData>> mDataDic = new Dictionary<char, List<NationalityData>>();

        List<NationalityData> mDataList;

        public NationalityManager()
        {
            InitData();
        }

        public List<NationalityData> allDataList
        {
            get{ return mDataList; }
        }

        public void ReInit()
        {
            Dispose();
            InitData();
        }

        void InitData()
        {
            // Only entries with an ID greater than zero are kept.
            mDataList = TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<NationalityData>(XmlFileName.Flag, (data => data.ID > 0));
            InitDataDic();
        }

        void InitDataDic()
        {
            if (mDataList != null)
            {
                for (int i = 0, count = mDataList.Count; i < count; i++)
                {
                    NationalityData data = mDataList[i];
                    if (data != null)
                    {
                        // countryName must be non-empty. Its first character is the grouping key,
                        // compared as a raw char, so upper- and lower-case letters form different
                        // groups.
                        char key = data.countryName[0];
                        UpdateDataDic(key, data);
                    }
                }
            }
        }

        void UpdateDataDic(char key,NationalityData value)
        {
            if (value == null)
            {
                return;
            }
            if (mDataDic.ContainsKey(key))
            {
                List<NationalityData> dataList = mDataDic[key];
                // An entry whose ID is already in this group is skipped, so each ID appears at
                // most once per group.
                if (!dataList.Exists((data => data.ID==value.ID)))
                {
                    dataList.Add(value);
                }
                    
            }
            else
            {
                mDataDic.Add(key, new List<NationalityData>());
                mDataDic[key].Add(value);
            }
        }

        public List<NationalityData> GetDataListByAlpha(char key)
        {
            if (mDataDic.ContainsKey(key))
            {
                // Returns the stored list itself, so callers that change it change the index. An
                // unknown key gives null, not an empty list.
                return mDataDic[key];
            }
            return null;
        }

        public NationalityData GetDataListByID(int ID)
        {
            // Linear scan that returns the first entry with this ID, or null.
            for (int i = 0; i < mDataList.Count; i++)
            {
                if (mDataList[i].ID == ID)
                {
                    return mDataList[i];
                }
            }
            return null;
        }

        public void Dispose()
        {
            // Only the index is cleared; mDataList keeps its entries until InitData replaces it.
            mDataDic.Clear();
        }
    }
}
