/*
 * Loads the Kings table rows once, wraps each row in a KingsActivityInfo and groups those infos
 * into KingsActivityPage objects keyed by the row's page value. It then keeps each info's claim
 * state in step with server messages. InitData must run before any info lookup, because
 * GetInfoByID and GetInfoByHeroID search only the pages it fills. Claims go out through
 * RequestGetKingSkin, and the reply arrives in OnServerNotifyGetKingSkinResult, which updates the
 * matching info and raises activityInfoChanged only when the state really changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.DataManager.Others;
using selneRo.DataManager.Others.Package;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.Others.PackageSystem
{
    public class KingsActivityMgr : IDisposable
    {
        public enum ActivityType
        {
            KingSkin = 0, //皇帝活动
            HeadFrame = 1, //头像框
        }
        private List<KingsActivityData> mDataList = null;

        private UnityAction<int> mInfoChanged = null;

        /// <summary>
        /// Pages keyed by the row's page number; filled by InitPageDict and searched by the
        /// GetInfoBy methods.
        /// </summary>
        private Dictionary<int, KingsActivityPage> mPageDict = new Dictionary<int, KingsActivityPage>();

        public event UnityAction<int> activityInfoChanged
        {
            add 
            {
                // Delegate.Combine accepts a null first operand, so the first subscriber needs no
                // special case.
                mInfoChanged = (UnityAction<int>)Delegate.Combine(mInfoChanged, value);
            }
            remove
            {
                if (mInfoChanged != null)
                {
                    mInfoChanged = (UnityAction<int>)Delegate.Remove(mInfoChanged, value);
                }
            }
        }

        public List<KingsActivityData> allDataList
        {
            get { return mDataList; }
        }

        public Dictionary<int, KingsActivityPage> pageDict
        {
            get { return mPageDict; }
        }

        /// <summary>
        /// 读取表数据
        /// </summary>
        internal void InitData()
        {
            // The table is loaded only once, but the loop below runs on every call; the fresh
            // infos of a repeat call are dropped by KingsActivityPage.AddActivity because their
            // IDs are already held, so existing infos and states are kept.
            if (mDataList == null)
            {
                mDataList = XmlDataManager.GetInstance().GetDataListByFunc<KingsActivityData>(
                    XmlFileName.Kings, delegate(KingsActivityData data) { return true; });
            }
            
            if (mDataList != null)
            {
                for (int i = 0, len = mDataList.Count; i < len; ++i)
                {
                    KingsActivityData data = mDataList[i];

                    if (data != null)
                    {
                        KingsActivityInfo info = new KingsActivityInfo();

                        info.ID = data.ID;

                        // Only the ID is set before grouping, and InitPageDict reads info.data, so
                        // a row whose data cannot be resolved from that ID ends up in no page.
                        InitPageDict(info);
                    }
                }
            }
        }
        
        /// <summary>
        /// 通过表数据ID获得数据
        /// </summary>
        public KingsActivityData GetDataByID(int id)
        {
            if (mDataList != null)
            {
                return mDataList.Find(delegate(KingsActivityData data) { return data.ID == id; });
            }

            return null;
        }

        /// <summary>
        /// 根据page将活动归类
        /// </summary>
        private void InitPageDict(KingsActivityInfo info)
        {
            if (info != null && info.data != null)
            {
                int page = info.data.page;

                // A page is created the first time a row names it; rows with page 1, 1 and 2 yield
                // two pages, the first holding two infos.
                if (!mPageDict.ContainsKey(page))
                {
                    KingsActivityPage pageInfo = new KingsActivityPage();
                    pageInfo.page = page;
                    mPageDict.Add(page, pageInfo);
                }

                mPageDict[page].AddActivity(info);
            }
        }

        /// <summary>
        /// 领取勇士皮肤
        /// </summary>
        public void RequestGetKingSkin(int heroId)
        {
            // Nothing changes locally here; state is updated when OnServerNotifyGetKingSkinResult
            // receives the reply.
            NetManager.GetInstance().SendToServerActivityProtcol((short)EActivitySubProtcal.ACTIVITY_SUB_GET_KING_SKIN, heroId);
        }
        /// <summary>
        /// A result of 0 is treated as success; any other value goes to ShowErrorMessage and no
        /// state changes. Listeners receive the info's table ID, not the heroId.
        /// </summary>
        internal void OnServerNotifyGetKingSkinResult(int result, int heroId, KingsActivityInfo.State state)
        {
            if (result == 0)
            {
                KingsActivityInfo info = GetInfoByHeroID(heroId);
                if (info != null && info.state != state)
                {
                    info.state = state;
                    OnNotifyInfoChanged(info.ID);
                }
            }
            else
            {
                UILogicManager.GetInstance().ShowErrorMessage(result);
            }
        }
        /// <summary>
        /// Unlike the claim reply, this sets the state without raising activityInfoChanged; an
        /// unknown heroId is ignored.
        /// </summary>
        internal void OnServerNotifyInitKingSkinState(int heroId, byte state)
        {
            KingsActivityInfo info = GetInfoByHeroID(heroId);
            if (info != null && (int)info.state != state)
            {
                info.state = (KingsActivityInfo.State)state;
            }
        }

        /// <summary>
        /// 根据ID查找有效信息
        /// </summary>
        public KingsActivityInfo GetInfoByID(int id)
        {
            KingsActivityInfo info = null;

            if (mPageDict != null)
            {
                // Pages are scanned in dictionary order and the first match is returned; the
                // result is null when no page holds the ID.
                foreach (KingsActivityPage page in mPageDict.Values)
                {
                    if (page != null)
                    {
                        info = page.GetActivityInfoByFunc(delegate(KingsActivityInfo info1) { return info1.ID == id; });

                        if (info != null)
                        {
                            return info;
                        }
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// 根据HeroID查找有效信息
        /// </summary>
        public KingsActivityInfo GetInfoByHeroID(int heroId)
        {
            KingsActivityInfo info = null;

            if (mPageDict != null)
            {
                foreach (KingsActivityPage page in mPageDict.Values)
                {
                    if (page != null)
                    {
                        // Matches on the heroID of each info's table row, so if several rows share
                        // a heroID the server handlers only touch the first one found.
                        info = page.GetActivityInfoByFunc(delegate(KingsActivityInfo info1) { return info1.data.heroID == heroId; });

                        if (info != null)
                        {
                            return info;
                        }
                    }
                }
            }
            return info;
        }

        private void OnNotifyInfoChanged(int ID)
        {
            if (mInfoChanged != null)
            {
                mInfoChanged(ID);
            }
        }

        #region IDisposable
        /// <summary>
        /// Clears the table list and every subscriber but leaves mPageDict filled; afterwards
        /// GetDataByID returns null and InitData reloads the table.
        /// </summary>
        public void Dispose()
        {
            mDataList = null;
            mInfoChanged = null;
        }
        #endregion
    }
}
