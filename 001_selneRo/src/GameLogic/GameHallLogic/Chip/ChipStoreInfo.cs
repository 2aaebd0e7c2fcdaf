using selneRo.GameLogic.ConfigFile;

namespace selneRo.GameLogic.GameHallLogic.Chip
{
    /// <summary>
    /// One chip store the server announces, identified by key: the time span it is open and its
    /// item list. A line of the chip store file holds its fields in ChipStoreData order.
    /// </summary>
    public class ChipStoreInfo
    {
        public int key;
        public int version;
        public string strBeginTime = string.Empty;
        public string strEndTime = string.Empty;
        public string strItemList = string.Empty;

        /// <summary>
        /// The returned array is reused on every call.
        /// </summary>
        internal string[] ToStringArray()
        {
            mStringArray[(int)ChipStoreConfigFileMgr.ChipStoreData.Key] = key.ToString();
            mStringArray[(int)ChipStoreConfigFileMgr.ChipStoreData.BeginTime] = strBeginTime;
            mStringArray[(int)ChipStoreConfigFileMgr.ChipStoreData.EndTime] = strEndTime;
            mStringArray[(int)ChipStoreConfigFileMgr.ChipStoreData.StoreList] = strItemList;
            mStringArray[(int)ChipStoreConfigFileMgr.ChipStoreData.Vesion] = version.ToString();
            return mStringArray;
        }

        internal void LoadFormFile(string[] node)
        {
            if (node == null)
            {
                return;
            }
            key = (int)ConfigFileHelper.Parse(node, (int)ChipStoreConfigFileMgr.ChipStoreData.Key, 0);
            strBeginTime = (string)ConfigFileHelper.Parse(node, (int)ChipStoreConfigFileMgr.ChipStoreData.BeginTime, string.Empty);
            strEndTime = (string)ConfigFileHelper.Parse(node, (int)ChipStoreConfigFileMgr.ChipStoreData.EndTime, string.Empty);
            strItemList = (string)ConfigFileHelper.Parse(node, (int)ChipStoreConfigFileMgr.ChipStoreData.StoreList, string.Empty);
            version = (int)ConfigFileHelper.Parse(node, (int)ChipStoreConfigFileMgr.ChipStoreData.Vesion, 0);
        }

        private string[] mStringArray = new string[(int)ChipStoreConfigFileMgr.ChipStoreData.Max];
    }
}
