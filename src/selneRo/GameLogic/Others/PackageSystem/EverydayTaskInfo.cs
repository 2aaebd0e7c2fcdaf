/*
 * Holds the runtime list of daily task items keyed by task ID, filled by EverydayTaskMgr through
 * AddItemInfo.
 */
using System.Collections.Generic;
using selneRo.DataManager.Others;


namespace selneRo.GameLogic.Others.PackageSystem
{
    public class EverydayTaskInfo
    {
        private List<EverydayTaskItemInfo> mItemList = new List<EverydayTaskItemInfo>();

        //每日任务列表信息
        public List<EverydayTaskItemInfo> everydayTaskItemList
        {
            get
            {
                // Returns the live list, not a copy; EverydayTaskMgr clears it directly before
                // rebuilding.
                return mItemList;
            }
        }
        
        internal void AddItemInfo(int id)
        {
            // A duplicate ID is ignored, so each ID has at most one item, created with default
            // progress and flags.
            if (mItemList.Exists((EverydayTaskItemInfo data) =>
            {
                return data.ID == id;
            }) == false)
            {
                EverydayTaskItemInfo info = new EverydayTaskItemInfo();
                info.ID = id;
                mItemList.Add(info);
            }
        }
    }
}
