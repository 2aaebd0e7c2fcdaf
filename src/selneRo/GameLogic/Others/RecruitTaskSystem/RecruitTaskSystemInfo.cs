/*
 * Tracks recruit task progress. RecruitTaskInfo holds the item list, adding an item for an id only
 * once and swapping in replacements by id. Each RecruitTaskItemInfo looks up its task data through
 * RecruitTaskSystem's manager when needed, and from that data works out whether it shows an award
 * or a jump button.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using selneRo.DataManager.Others;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.PackageSystem;
using xGameUtility;

namespace selneRo.GameLogic.Others.RecruitTaskSystem
{
    public class RecruitTaskInfo
    {
        List<RecruitTaskItemInfo> mItemList = new List<RecruitTaskItemInfo>();
        public List<RecruitTaskItemInfo> TaskItemList
        {
            get { return mItemList; }
        }
        /// <summary>
        /// Replaces every entry whose ID equals id; an id that is not in the list adds nothing, and
        /// newInfo is stored as given, whatever its own ID.
        /// </summary>
        internal void UpdateItemInfo(int id, RecruitTaskItemInfo newInfo)
        {
            for (int i = 0; i < mItemList.Count; i++)
            {
                if (mItemList[i].ID == id)
                {
                    mItemList[i] = newInfo;
                }
            }
        }
        /// <summary>
        /// Ids already present are skipped, so repeated calls leave one entry; a new entry starts
        /// with finishNum 0 and both flags false.
        /// </summary>
        internal void AddItemInfo(int id)
        {
            if (!mItemList.Exists(data => data.ID == id))
            {
                RecruitTaskItemInfo info = new RecruitTaskItemInfo();
                info.ID = id;
                mItemList.Add(info);
            }
        }
    }

    public class RecruitTaskItemInfo
    {
        RecruitTaskData mData;

        public int ID
        {
            get;
            internal set;
        }
        public int finishNum
        {
            get;
            internal set;
        }
        public bool isGotAward
        {
            get;
            internal set;
        }
        public bool isCanGet
        {
            get;
            internal set;
        }
        public RecruitTaskData data
        {
            get
            {
                // The lookup is repeated when ID has changed since the last one or when the last
                // lookup returned null.
                if (mData == null || mData.ID != ID)
                {
                    mData = RecruitTaskSystem.GetInstance().recruitTaskMgr.GetDataByID(ID);
                }
                return mData;
            }
        }
        public bool hasAward
        {
            get
            {
                bool bHas = false;
                if (data != null)
                {
                    // False when the data is missing, or when its award list is null or empty.
                    bHas = data.awardList != null ? data.awardList.Count > 0 : false;
                }
                return bHas;
            }
        }
        public bool hasButton
        {
            get
            {
                bool bHas = false;
                if (data != null)
                {
                    bHas = data.buttonJumpType != ButtonJumpType.None;
                }
                return bHas;
            }
        }
    }
}
