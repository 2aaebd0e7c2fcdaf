/*
 * Tracks end times of time-limited store items per belonging type. It answers whether an owned
 * item is usable, how much time it has left, and drives a per-second countdown. The server pushes
 * end times through OnServerNotifyLimitTime as seconds after TimeHelper.MinTime, creating or
 * updating one record per item ID. Ownership comes from UserItemOwnStateMgr, so unowned items are
 * never usable. An owned item is time-limited only when its record ends later than
 * TimeHelper.MinTime; owned items without one count as permanent. Remaining time is always
 * measured against ServerTime.CurServerTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

using xGameUtility;
using xGameData.Charactor.ConcreteCharactor.DynamicCharactor;
using selneRo.GameLogic.Helper;
using selneRo.GameLogic.GameStrategy;
using selneRo.DataManager.HeroSkins;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.DataManager;
using selneRo.DataManager.WeaponData;

namespace selneRo.GameLogic.Store
{
    /// <summary>
    /// 限时道具管理器
    /// </summary>
    public class TimeLimitItemMgr : TSingleton<TimeLimitItemMgr>, IDisposable
    {
        /// <summary>
        /// One TimeLimitParam per item ID within each type; OnServerNotifyLimitTime updates an
        /// existing record instead of adding a second.
        /// </summary>
        private Dictionary<StoreItem.BelongingType, List<TimeLimitParam>> mItemDict = new Dictionary<StoreItem.BelongingType, List<TimeLimitParam>>();

        /// <summary>
        /// Raised by RaiseAcquireItem with the acquired item ID; nothing happens when no handler is
        /// attached.
        /// </summary>
        public UnityAction<int> onAcquired;

        public TimeLimitItemMgr()
        {
        }

        public void Dispose()
        {
 
        }

        public bool CheckItemCanUse(StoreItem.BelongingType itemType, int itemID)
        {
            bool isOwn = UserItemOwnStateMgr.GetInstance().GetItemOwnState(itemType, itemID);
            if (isOwn == false)
            {
                return false;
            }

            bool isLimit = IsItemTimeLimit(itemType, itemID);
            if (isLimit == false)
            {
                return true;
            }

            DateTime endTime = GetItemEndTime(itemType, itemID);
            // A time-limited item stays usable until its end time; at or after the end it is not.
            return endTime.CompareTo(ServerTime.CurServerTime) > 0;
        }

        public bool IsItemTimeLimit(StoreItem.BelongingType itemType, int itemID)
        {
            DateTime endTime = GetItemEndTime(itemType, itemID);
            // GetItemEndTime returns TimeHelper.MinTime when no record exists, and a server end
            // value of 0 also maps to MinTime; both therefore count as not time-limited.
            return endTime.CompareTo(TimeHelper.MinTime) > 0;
        }

        public bool IsPermanentItem(StoreItem.BelongingType itemType, int itemID)
        {
            bool isOwn = UserItemOwnStateMgr.GetInstance().GetItemOwnState(itemType, itemID);
            if (isOwn == false)
            {
                return false;
            }

            // Owned and without a time limit; an owned item whose limit has expired is neither
            // permanent nor usable.
            return (IsItemTimeLimit(itemType, itemID) == false);
        }

        public string GetRemainTimeString(StoreItem.BelongingType itemType, int itemID)
        {
            bool isOwn = UserItemOwnStateMgr.GetInstance().GetItemOwnState(itemType, itemID);
            if (isOwn == false)
            {
                return string.Empty;
            }

            if (IsItemTimeLimit(itemType, itemID))
            {
                DateTime endTime = GetItemEndTime(itemType, itemID);
                if (endTime.CompareTo(ServerTime.CurServerTime) > 0)
                {
                    TimeSpan remainTime = endTime - ServerTime.CurServerTime;
                    int remainDay = remainTime.Days;
                    int remainHour = remainTime.Hours;
                    int remainMinute = remainTime.Minutes;
                    int remainSecond = remainTime.Seconds;
                    string remainTimeString = string.Empty;
                    // Shows only the largest nonzero unit, e.g. 2 days 5 hours gives a day count
                    // of 2, and 12 minutes 30 seconds gives 12 minutes.
                    if (remainDay != 0)
                    {
                        // 检查是否是新手
                        int charCreateTime = UserData.GetInstance().charCreateTime;
                        TimeSpan createTs = TimeSpan.FromSeconds(charCreateTime);
                        DateTime charCreateDt = TimeHelper.MinTime.Add(createTs);
                        // charCreateTime uses the same seconds-after-MinTime form as item end
                        // times; a character created less than one day ago gets the trial label
                        // instead of the remaining label.
                        if ((ServerTime.CurServerTime - charCreateDt).Days < 1)
                        {
                            // 新手试用期
                            remainTimeString = "试用:" + remainDay + "天";
                        }
                        else
                        {
                            // 不是新手试用期
                            remainTimeString = "剩余:" + remainDay + "天";
                        }
                    }
                    else
                    {
                        if (remainHour != 0)
                        {
                            remainTimeString = "剩余:" + remainHour + "时";
                        }
                        else if (remainMinute != 0)
                        {
                            remainTimeString = "剩余:" + remainMinute + "分";
                        }
                        else
                        {
                            remainTimeString = "剩余:" + remainSecond + "秒";
                        }
                    }
                    return remainTimeString;
                }
                return string.Empty;
            }
            else
            {
                return string.Empty;
            }
        }

        public System.Collections.IEnumerator ShowRemainTime(StoreItem.BelongingType itemType, int itemID, Action<TimeSpan> OnRemainTimeChanged)
        {
            if (OnRemainTimeChanged == null)
            {
                yield break;
            }
            if (mItemDict.ContainsKey(itemType) == false)
            {
                yield break;
            }

            // Returns the stored record itself, so later server updates to its EndTime are seen by
            // this countdown.
            TimeLimitParam timeLimitParam = mItemDict[itemType].Find((TimeLimitParam item) =>
            {
                return (item.ItemID == itemID);
            });
            if (timeLimitParam == null)
            {
                yield break;
            }

            TimeSpan remainTime = timeLimitParam.EndTime - ServerTime.CurServerTime;
            // Reports the remaining span once per second until it reaches zero or below.
            while ((timeLimitParam != null) && (remainTime.Ticks > 0))
            {
                OnRemainTimeChanged(remainTime);

                yield return new UnityEngine.WaitForSeconds(1f);

                // Re-read each second, so an end time moved by OnServerNotifyLimitTime lengthens
                // or shortens the countdown.
                remainTime = timeLimitParam.EndTime - ServerTime.CurServerTime;
            }

            // A final zero tells the callback the countdown ended; this is skipped when the
            // callback is null or the item has no record.
            OnRemainTimeChanged(TimeSpan.Zero);
        }

        internal void OnServerNotifyLimitTime(StoreItem.BelongingType itemType, int itemID, int endTime)
        {
            if ((mItemDict.ContainsKey(itemType) == false) || (mItemDict[itemType] == null))
            {
                mItemDict[itemType] = new List<TimeLimitParam>();
            }

            // E.g. endTime 86400 becomes TimeHelper.MinTime plus one day.
            TimeSpan sc = TimeSpan.FromSeconds(endTime);
            DateTime dt = TimeHelper.MinTime.Add(sc);
            TimeLimitParam timeLimitParam = mItemDict[itemType].Find((TimeLimitParam item) => {
                return (item.ItemID == itemID);
            });
            if (timeLimitParam != null)
            {
                timeLimitParam.EndTime = dt;                
            }
            else
            {
                TimeLimitParam newTimeLimitParam = new TimeLimitParam();
                newTimeLimitParam.ItemID = itemID;
                newTimeLimitParam.EndTime = dt;
                mItemDict[itemType].Add(newTimeLimitParam);
            }
        }

        internal void RaiseAcquireItem(int itemId)
        {
            if (onAcquired != null)
            {
                onAcquired(itemId);
            }
        }

        internal DateTime GetItemEndTime(StoreItem.BelongingType itemType, int itemID)
        {
            if (mItemDict.ContainsKey(itemType))
            {
                TimeLimitParam timeLimitParam = mItemDict[itemType].Find((TimeLimitParam item) =>
                {
                    return (item.ItemID == itemID);
                });
                if (timeLimitParam != null)
                {
                    return timeLimitParam.EndTime;
                }
            }

            // No record for the type or the ID gives MinTime, which IsItemTimeLimit reads as no
            // limit.
            return TimeHelper.MinTime;
        }
    }
}
