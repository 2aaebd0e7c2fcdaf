/*
 * Loads every country key row from the XML data manager when the singleton is built, then turns a
 * locale-style key into the ID of the matching row. The key's last underscore-separated segment is
 * compared with each row's CountryKey. Plain "zh" and "zh_Hans" are mapped to "CN" first.
 */
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.DataManager.Others;
using selneRo.DataManager.Nationality;

namespace selneRo.GameLogic.Others
{
    public class CountryKeyMananger : TSingleton<CountryKeyMananger>, IDisposable
    {
        private static XmlDataManager.XmlDataFilter<CountryKeyData> sFilterFunc = (data) => {
            return true;
        };

        private List<CountryKeyData> mDataList = new List<CountryKeyData>();

        public CountryKeyMananger()
        {
            InitData();
        }

        public List<CountryKeyData> allCountryDataList
        {
            get { return mDataList; }
        }

        private void InitData()
        {
            mDataList = TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<CountryKeyData>(XmlFileName.CountryKey, sFilterFunc);
        }

        public int GetDataByCountryKey(string key)
        {
            if (key == null)
                return 0;

            // Example: "en_US" gives "US". "zh_Hans" would give "Hans" but is remapped to "CN"
            // below. A key without '_' is used whole.
            string[] datas = key.Split('_');
            string countryKey = key;
            if (datas.Length > 0)
            {
                countryKey = datas[datas.Length - 1];
                if (datas.Length == 1 && datas[0] == "zh")
                    countryKey = "CN";
                else if (datas.Length == 2 && datas[0] == "zh" && datas[1] == "Hans")
                    countryKey = "CN";
            }

            if (mDataList == null)
                return 0;

            // The first row whose CountryKey matches wins. An unmatched key falls through to 1,
            // which is kept apart from the 0 returned for a null key or list.
            for(int i = 0; i < mDataList.Count; i++)
            {
                if (mDataList[i].CountryKey == countryKey)
                {
                    return mDataList[i].ID;
                }
            }
            return 1;
        }

        public void Dispose()
        {
            // After Dispose the singleton keeps an empty list, so every non-null lookup returns 1.
            mDataList.Clear();
        }
    }
}
