/*
 * Groups operator activity items that share one entry. AddItemInfo creates an
 * OperatorActivityItemInfo per new ID, numbers it within its activity type and folds its table row
 * into the group's header fields and time windows. Each item resolves its table row lazily through
 * the package system's operator activity manager, keyed by its ID. isValid decides visibility from
 * the combined show window against server time, and types lists the distinct activity types among
 * the items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager.Others;
using selneRo.DataManager.Others.Package;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.Others.PackageSystem;

namespace selneRo.GameLogic.Others.PackageSystem
{
    public class OperatorActivityInfo
    {
        private List<OperatorActivityItemInfo> mItemList = new List<OperatorActivityItemInfo>();
        /// <summary>
        /// Cache behind types; filled on access while it is empty.
        /// </summary>
        private List<int> mTypeList = new List<int>();

        /// <summary>
        /// 所属的页签
        /// </summary>
        public int activityPage { get; private set; }
        /// <summary>
        /// 大标题
        /// </summary>
        public string mainTitle { get; private set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime beginTime { get; private set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime endTime { get; private set; }
        /// <summary>
        /// 产品展示开始时间
        /// </summary>
        public DateTime showBeginTime { get; private set; }
        /// <summary>
        /// 产品展示结束时间
        /// </summary>
        public DateTime showEndTime { get; private set; }
        /// <summary>
        /// 频道显示文字
        /// </summary>
        public string intro { get; private set; }
        /// <summary>
        /// 排序
        /// </summary>
        public int sort { get; private set; }
        /// <summary>
        /// 是否有标签0：没有1：新2：HOT
        /// </summary>
        public int tag { get; private set; }

        /// <summary>
        /// 是否过期
        /// </summary>
        public bool isValid
        {
            get
            {
                // With a show window of 10:00–12:00, 11:00 gives true while exactly 10:00 or 12:00
                // gives false, since both comparisons are strict. A zero showEndTime means valid
                // whatever the begin time, and a zero showBeginTime with a future end is also
                // valid.
                DateTime time = showEndTime;

                // 如果没有表，则认为是长期有效
                if (time.Ticks == 0)
                {
                    return true;
                }

                // 结束时间不为空且结束时间大于现在
                if (DateTime.Compare(showEndTime, ServerTime.CurServerTime) > 0)
                {
                    time = showBeginTime;

                    // 没有开始时间
                    if (time.Ticks == 0)
                    {
                        return true;
                    }

                    // 开始时间小于现在
                    if (DateTime.Compare(showBeginTime, ServerTime.CurServerTime) < 0)
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }
        }

        public List<OperatorActivityItemInfo> activityItemList
        {
            get { return mItemList; }
        }

        /// <summary>
        /// 不同类型的集合
        /// </summary>
        public List<int> types
        {
            get
            {
                // The list is built only while empty, so items added after a non-empty result are
                // not reflected in it.
                if (mTypeList.Count <= 0)
                {
                    for (int i = 0, len = activityItemList.Count; i < len; ++i)
                    {
                        if (activityItemList[i] != null && activityItemList[i].data != null)
                        {
                            // Items without data are skipped.
                            if (!mTypeList.Contains(activityItemList[i].data.activityType))
                            {
                                mTypeList.Add(activityItemList[i].data.activityType);
                            }
                        }
                    }
                }

                return mTypeList;
            }
        }

        internal void AddItemInfo(int id)
        {
            // A repeated ID is ignored, so the first item added for an ID stays.
            if (!mItemList.Exists(delegate(OperatorActivityItemInfo data) { return data.ID == id; }))
            {
                OperatorActivityItemInfo itemInfo = new OperatorActivityItemInfo();

                // 设置ID
                itemInfo.ID = id;

                mItemList.Add(itemInfo);

                // 获得是同类型中的第几个
                if (itemInfo.data != null)
                {
                    // The item is already in mItemList and counts itself: the first item of a type
                    // gets 0, the second 1, and so on.
                    itemInfo.data.indexOfSameType = GetMaxIndexOfSameType(itemInfo.data.activityType);
                }

                // The first item supplies every header field; activityPage, mainTitle, intro and
                // tag never change afterwards. If that first item has no data the header stays at
                // defaults, so beginTime and showBeginTime remain at DateTime's default and later
                // items cannot lower them, while the end times still rise to the latest.
                if (mItemList.Count == 1)
                {
                    OperatorActivityItemInfo info = mItemList[0];

                    if (info != null && info.data != null)
                    {
                        activityPage = info.data.activityPage;
                        mainTitle = info.data.mainTitle;
                        beginTime = info.data.beginTime;
                        endTime = info.data.endTime;
                        intro = info.data.intro;
                        showBeginTime = info.data.showBeginTime;
                        showEndTime = info.data.showEndTime;
                        sort = info.data.sort;
                        tag = info.data.tag;
                    }
                }
                else if (itemInfo != null && itemInfo.data != null)
                {
                    // 设置活动开始时间为最小时间
                    if (DateTime.Compare(beginTime, itemInfo.data.beginTime) > 0)
                    {
                        beginTime = itemInfo.data.beginTime;
                    }

                    // 设置活动结束时间为最大时间
                    if (DateTime.Compare(endTime, itemInfo.data.endTime) < 0)
                    {
                        endTime = itemInfo.data.endTime;
                    }

                    // 展示开始时间
                    if (DateTime.Compare(showBeginTime, itemInfo.data.showBeginTime) > 0)
                    {
                        showBeginTime = itemInfo.data.showBeginTime;
                    }

                    // 展示结束时间
                    if (DateTime.Compare(showEndTime, itemInfo.data.showEndTime) < 0)
                    {
                        showEndTime = itemInfo.data.showEndTime;
                    }

                    // Sort keeps the largest value among the items; sorts 3 then 7 give 7.
                    sort = Mathf.Max(sort, itemInfo.data.sort);
                }
            }
        }

        /// <summary>
        /// 获得同类型中最大的Index
        /// </summary>
        private int GetMaxIndexOfSameType(int type)
        {
            // Starts at -1 and adds one per item of the type, so it returns the zero-based index
            // of the last such item, or -1 when no item with data has that type.
            int maxIndex = -1;

            if (mItemList != null)
            {
                for (int i = 0, len = mItemList.Count; i < len; ++i)
                {
                    OperatorActivityItemInfo item = mItemList[i];

                    if (item != null && item.data != null && type == item.data.activityType)
                    {
                        maxIndex += 1;
                    }
                }
            }

            return maxIndex;
        }

        internal void UpdateItemInfo()
        {
        }

    }

    /// <summary>
    /// Client-side progress of one operator activity entry; its table row is looked up by ID.
    /// </summary>
    public class OperatorActivityItemInfo
    {
        private OperatorActivityData mData = null;

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; internal set; }
        /// <summary>
        /// 完成的次数
        /// </summary>
        public int finishNum { get; internal set; }

        /// <summary>
        /// 是否已领取
        /// </summary>
        public bool isGotAward { get; internal set; }

        /// <summary>
        /// 是否可领取（1：可领取  0：不可领取）
        /// </summary>
        public bool isCanGet { get; internal set; }

        public OperatorActivityData data
        {
            get
            {
                // The cached row is fetched again when missing or when ID has changed since the
                // last lookup; a failed lookup is retried on every access.
                if (mData == null || mData.ID != ID)
                {
                    mData = PackageSystem.GetInstance().operatorActivityMgr.GetDataByID(ID);
                }

                return mData;
            }
        }

        /// <summary>
        /// 是否有奖励
        /// </summary>
        public bool hasAward
        {
            get
            {
                bool hasAward = false;
                if (data != null)
                {
                    // True only when the row exists and its award list is non-null and non-empty.
                    hasAward = data.awardList != null ? (data.awardList.Count > 0) : false;
                }
                return hasAward;
            }
        }

        /// <summary>
        /// 是否有跳转按钮
        /// </summary>
        public bool hasButton
        {
            get
            {
                bool btn = false;
                if (data != null)
                {
                    // Any jump type other than None counts as having a button; with no row the
                    // result is false.
                    btn = data.buttonJumpType != ButtonJumpType.None;
                }
                return btn;
            }
        }
    }
}
