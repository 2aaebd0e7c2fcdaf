using selneRo.GameLogic.ConfigFile;

namespace selneRo.GameLogic.GameHallLogic.Chip
{
    /// <summary>
    /// One chip exchange store: its key, the time span it is open and its goods, as the server
    /// sends it and as the chip store file keeps it (fields in ChipStoreData order).
    /// </summary>
    public class ChipStoreInfo
    {
        public int key { get; internal set; }
        public int version { get; internal set; }
        public string strBeginTime { get; internal set; }
        public string strEndTime { get; internal set; }
        public string strItemList { get; internal set; }

        private string[] mStringArray = new string[(int)ChipStoreConfigFileMgr.ChipStoreData.Max];

        /// <summary>
        /// The array is reused by the next call.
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
    }
}
