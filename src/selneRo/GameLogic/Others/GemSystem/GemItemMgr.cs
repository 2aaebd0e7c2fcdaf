/*
 * Tracks the player's owned gem instances, grouped by gem type, together with a cache of gem item
 * descriptions, per-type display lists and a holding list for gems set aside while combining.
 * Server notifications add instances through AddInstanceItemInfo, while decompose and the temp
 * consume methods take them out. Each add or removal fires onOwnGemCountChanged. UpdateShowGemDict
 * rebuilds the display lists from the owned ones by level and fires onShowGemListChanged. Other
 * gem managers reach this class through GemSystem's itemMgr.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using selneRo.DataManager.Gem;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.Others.GemSystem
{
    public class GemItemMgr : IDisposable
    {

        public GemItemMgr()
        { }

        /// <summary>
        /// 玩家拥有的符文总数发生变化
        /// </summary>
        public UnityAction onOwnGemCountChanged;
        /// <summary>
        /// [符文Id]玩家符文发生变化
        /// </summary>
        public UnityAction<int> onOwnGemInfoChanged;
        /// <summary>
        /// 玩家可显示的符文列表发生变化
        /// </summary>
        public UnityAction onShowGemListChanged;
        /// <summary>
        /// 购买符文成功
        /// </summary>
        public UnityAction onBuyGemOK;

        /// <summary>
        /// 缓存GemItemInfo
        /// </summary>
        private List<GemItemInfo> mGemList = new List<GemItemInfo>();

        /// <summary>
        /// 玩家所拥有的符文 key=类型 value=符文实例列表
        /// 服务器存储的符文
        /// </summary>
        internal Dictionary<GemItemInfo.GemType, List<GemInstanceItemInfo>> ownGemDict = new Dictionary<GemItemInfo.GemType, List<GemInstanceItemInfo>>();
        /// <summary>
        /// 符文展示列表
        /// 显示在符文界面
        /// </summary>
        private Dictionary<GemItemInfo.GemType, List<GemInstanceItemInfo>> mShowGemDict = new Dictionary<GemItemInfo.GemType, List<GemInstanceItemInfo>>();


        /// <summary>
        /// 临时消耗品列表
        /// 符文合成界面滚轮列表消失的符文
        /// </summary>
        private List<GemInstanceItemInfo> _tempConsumeList = new List<GemInstanceItemInfo>();

        /// <summary>
        /// 拥有的最高等级符文的等级
        /// </summary>
        /// <returns></returns>
        public int GetMaxLevelOfOwnGem()
        {
            // Scans every owned instance and returns 0 when nothing is owned. Example: owned
            // levels 2, 4 and 3 give 4.
            int maxLevel = 0;
            foreach (List<GemInstanceItemInfo> gemInsList in ownGemDict.Values)
            {
                for (int i = 0; i < gemInsList.Count; i++)
                {
                    GemItemInfo itemInfo = GetItemInfo(gemInsList[i].itemID);
                    if (itemInfo != null)
                    {
                        if (maxLevel == 0)
                            maxLevel = itemInfo.level;
                        else if (maxLevel < itemInfo.level)
                            maxLevel = itemInfo.level;
                    }
                }
            }

            return maxLevel;
        }

        /// <summary>
        /// 从本地获取GemItemInfo
        /// </summary>
        /// <param name="itemId">符文Id</param>
        /// <returns></returns>
        public GemItemInfo GetItemInfo(int itemId)
        {
            // IDs of zero or below return null without touching the cache.
            if (itemId <= 0)
                return null;

            int itemIndex = mGemList.FindIndex(
                (info) =>
                {
                    return info.itemID == itemId;
                });

            if (itemIndex >= 0)
            {
                return mGemList[itemIndex];
            }
            else
            {
                // On a cache miss a new GemItemInfo is built from static data and kept. Later
                // calls for the same ID then return that same object.
                GemItemInfo newItemInfo = new GemItemInfo(itemId);
                if (newItemInfo != null)
                {
                    mGemList.Add(newItemInfo);
                }
                return newItemInfo;
            }
        }

        /// <summary>
        /// 查询玩家的符文数量
        /// </summary>
        /// <returns></returns>
        public int GetOwnItemCount(int itemId)
        {
            // Counts instances of one item ID across every type list, equipped or not.
            int itemCount = 0;

            foreach (List<GemInstanceItemInfo> gemInsList in ownGemDict.Values)
            {
                for (int i = 0; i < gemInsList.Count; i++)
                {
                    if (gemInsList[i].itemID == itemId)
                    {
                        itemCount++;
                    }
                }
            }

            return itemCount;
        }

        /// <summary>
        /// 获取玩家拥有的某类型的符文列表，包括已经被镶嵌的
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<GemInstanceItemInfo> GetInstanceItemInfoList(GemItemInfo.GemType type)
        {
            // Returns the live list, so callers see later adds and removals. Returns null when the
            // player has never owned that type.
            if (ownGemDict.ContainsKey(type))
            {
                return ownGemDict[type];
            }
            return null;
        }

        /// <summary>
        /// Searches every type list for the instance ID. Returns null when it is not owned, for
        /// example while it sits in the temp consume list.
        /// </summary>
        public GemInstanceItemInfo GetInstanceItemInfo(int insId)
        {
            foreach (List<GemInstanceItemInfo> gemInsList in ownGemDict.Values)
            {
                for (int i = 0; i < gemInsList.Count; i++)
                {
                    if (gemInsList[i].instanceID == insId)
                    {
                        return gemInsList[i];
                    }
                }
            }
            return null;
        }

        internal void AddInstanceItemInfo(GemInstanceItemInfo insItem)
        {
            // The type key comes from the item description rather than the instance's own type.
            // Instances whose item ID is zero or below are dropped.
            GemItemInfo itemInfo = this.GetItemInfo(insItem.itemID);
            if (itemInfo == null)
                return;

            if (ownGemDict.ContainsKey(itemInfo.type))
            {
                // An instance ID that is already present is not added again, but the count changed
                // event still fires.
                if (!ownGemDict[itemInfo.type].Exists(
                   (info) =>
                   {
                       return (info.instanceID == insItem.instanceID);
                   }))
                {
                    ownGemDict[itemInfo.type].Add(insItem);
                }
            }
            else
            {
                // The first instance of a type creates that type's list.
                ownGemDict.Add(itemInfo.type, new List<GemInstanceItemInfo>());
                ownGemDict[itemInfo.type].Add(insItem);
            }

            RaiseOwnGemCountChanged();
        }

        internal void RemoveInstanceItemInfo(GemInstanceItemInfo insItem)
        {
            GemItemInfo itemInfo = this.GetItemInfo(insItem.itemID);
            if (itemInfo == null)
                return;

            // Removal matches by instance ID, so a different object with the same ID is also
            // removed. The event fires even when nothing was found.
            if (ownGemDict.ContainsKey(itemInfo.type))
            {
                int index = ownGemDict[itemInfo.type].FindIndex(
                    (info) =>
                    {
                        return (info.instanceID == insItem.instanceID);
                    });
                if (index >= 0)
                {
                    ownGemDict[itemInfo.type].RemoveAt(index);
                }
            }
            RaiseOwnGemCountChanged();
        }

        /// <summary>
        /// Exposes the display dictionary itself; its lists are the ones UpdateShowGemDict clears
        /// and refills.
        /// </summary>
        public IDictionary<GemItemInfo.GemType, List<GemInstanceItemInfo>> showGemDict
        {
            get { return mShowGemDict; }
        }

        public List<GemInstanceItemInfo> GetShowGemList(GemItemInfo.GemType type)
        {
            if (mShowGemDict.ContainsKey(type))
                return mShowGemDict[type];
            return null;
        }

        /// <summary>
        /// Level 0 shows every owned instance. Any other level keeps only instances whose item has
        /// that level, e.g. level 3 shows only level 3 gems. Each type's list is reused and cleared
        /// rather than replaced, so views holding a list see the new contents.
        /// </summary>
        public void UpdateShowGemDict(int level)
        {
            foreach (GemItemInfo.GemType type in ownGemDict.Keys)
            {
                if (mShowGemDict.ContainsKey(type))
                {
                    mShowGemDict[type].Clear();
                }
                else
                {
                    mShowGemDict.Add(type, new List<GemInstanceItemInfo>());
                }

                List<GemInstanceItemInfo> ownInsList = ownGemDict[type];
                for (int i = 0; i < ownInsList.Count; i++)
                {
                    if (level == 0)
                    {
                        mShowGemDict[type].Add(ownInsList[i]);
                    }
                    else
                    {
                        GemItemInfo info = GetItemInfo(ownInsList[i].itemID);
                        if (info != null && info.level == level)
                        {
                            mShowGemDict[type].Add(ownInsList[i]);
                        }
                    }
                }
            }

            if (onShowGemListChanged != null)
            {
                onShowGemListChanged.Invoke();
            }
        }

        /// <summary>
        /// Instances taken out of the owned lists while the combine screen shows them as used.
        /// </summary>
        public List<GemInstanceItemInfo> tempCounsumeList
        {
            get { return _tempConsumeList; }
        }

        public GemInstanceItemInfo GetTempConsumeInstanceItemInfo(int instanceId)
        {
            return tempCounsumeList.Find(
                (info) =>
                {
                    return info.instanceID == instanceId;
                });
        }

        /// <summary>
        /// Moves an instance from the owned lists into the temp list. A second call with the same
        /// instance ID does nothing.
        /// </summary>
        public void AddTempCousume(GemInstanceItemInfo insItem)
        {
            if (insItem == null)
                return;

            if (!tempCounsumeList.Exists(
                (info) =>
                {
                    return (info.instanceID == insItem.instanceID);
                }))
            {
                tempCounsumeList.Add(insItem);
                RemoveInstanceItemInfo(insItem);
            }
        }

        /// <summary>
        /// Puts a held instance back into the owned lists. Instances not held are ignored.
        /// </summary>
        public void RevertTempConsume(GemInstanceItemInfo insItem)
        {
            if (insItem == null)
                return;

            int index = tempCounsumeList.FindIndex(
                (info) =>
                {
                    return (info.instanceID == insItem.instanceID);
                });
            if (index >= 0)
            {
                tempCounsumeList.RemoveAt(index);
                AddInstanceItemInfo(insItem);
            }
        }

        /// <summary>
        /// Drops a held instance without returning it to the owned lists, so it is gone from both.
        /// </summary>
        internal void RemoveTempConsume(GemInstanceItemInfo insItem)
        {
            if (insItem == null)
                return;

            int index = tempCounsumeList.FindIndex(
                (info) =>
                {
                    return (info.instanceID == insItem.instanceID);
                });
            if (index >= 0)
            {
                tempCounsumeList.RemoveAt(index);
            }
        }

        internal void RaiseOwnGemCountChanged()
        {
            if (onOwnGemCountChanged != null)
            {
                onOwnGemCountChanged.Invoke();
            }
        }

        /// <summary>
        /// Called by GemInstanceItemInfo when its page list changes.
        /// </summary>
        internal void RaiseOwnGemInfoChanged(int insId)
        {
            if (onOwnGemInfoChanged != null)
            {
                onOwnGemInfoChanged.Invoke(insId);
            }
        }

        internal void RaiseBuyGemOK()
        {
            if (onBuyGemOK != null)
            {
                onBuyGemOK.Invoke();
            }
        }

        public void RequestOwnGem()
        {
            // Sends the owned gem request with no payload.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_REQUEST_INSCRIPTION, null);
        }

        /// <summary>
        /// Adds each listed instance to what is already owned without clearing first, so an
        /// instance ID already present is kept once. A null list does nothing.
        /// </summary>
        internal void OnServerNotifyOwnGem(List<GemInstanceItemInfo> list)
        {
            if (list == null)
                return;

            for (int i = 0; i < list.Count; i++)
            {
                AddInstanceItemInfo(list[i]);
            }
        }

        /// <summary>
        /// Bought instances are added the same way, and onBuyGemOK then fires once for the whole
        /// list.
        /// </summary>
        internal void OnServerNotifyBuyGem(List<GemInstanceItemInfo> list)
        {
            if (list == null)
                return;

            for (int i = 0; i < list.Count; i++)
            {
                AddInstanceItemInfo(list[i]);
            }

            RaiseBuyGemOK();
        }

        /// <summary>
        /// Empties the description cache and both dictionaries and drops all four callbacks.
        /// </summary>
        public void Dispose()
        {
            mGemList.Clear();
            ownGemDict.Clear();
            mShowGemDict.Clear();

            onOwnGemCountChanged = null;
            onOwnGemInfoChanged = null;
            onShowGemListChanged = null;
            onBuyGemOK = null;
        }

    }
}
