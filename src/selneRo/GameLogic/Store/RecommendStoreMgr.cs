/*
 * Keeps the client's current list of recommended store items. RequestRecommendStore sends a
 * request with no parameters. The server's answer comes back through OnServerNotifyRecommendStore,
 * which replaces the whole list and then fires onStoreListChanged, so listeners can query the new
 * items with GetStoreItemListByFunc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using xGame.Logic.Protocal;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.Store
{
    public class RecommendStoreMgr : IDisposable
    {
        public UnityAction onStoreListChanged;

        private List<RecommendStoreItem> mStoreItemList = new List<RecommendStoreItem>();

        public RecommendStoreMgr()
        {
        }

        public void RequestRecommendStore()
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(
        (short)Client_MainProtocal.C2M_RECOM_STORE, null
        );
        }

        internal void OnServerNotifyRecommendStore(List<RecommendStoreItem> list)
        {
            UpdateStoreList(list);
        }

        public delegate bool StoreItemFilter(RecommendStoreItem item);
        /// <summary>
        /// Returns null for a null filter. Otherwise it returns a new list of the matching items in
        /// stored order, holding the same item objects as the manager, so edits to those objects
        /// show up in both.
        /// </summary>
        public List<RecommendStoreItem> GetStoreItemListByFunc(StoreItemFilter func)
        {
            if (func == null)
            {
                return null;
            }

            List<RecommendStoreItem> result = new List<RecommendStoreItem>();
            for (int i = 0; i < mStoreItemList.Count; i++)
            {
                if (func(mStoreItemList[i]))
                {
                    result.Add(mStoreItemList[i]);
                }
            }
            return result;
        }

        void UpdateStoreList(List<RecommendStoreItem> list)
        {
            // A null list leaves the previous items in place and fires no event. An empty list
            // clears them and still notifies.
            if (list == null)
            {
                return;
            }
            mStoreItemList.Clear();
            mStoreItemList.AddRange(list);
            RaiseStoreListChanged();
        }

        internal void RaiseStoreListChanged()
        {
            if (onStoreListChanged != null)
            {
                onStoreListChanged();
            }
        }

        #region IDisposable implementation

        /// <summary>
        /// Only the item list is cleared; subscribers to onStoreListChanged stay attached.
        /// </summary>
        public void Dispose()
        {
            //cleanup
            mStoreItemList.Clear();
        }

        #endregion
    }
}
