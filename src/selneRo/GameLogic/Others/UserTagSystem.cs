/*
 * Keeps the player's tag ids received from the server and calls the onFresh subscribers whenever a
 * new list replaces the old one. HaveTag and tagList both answer from the latest list.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.Others
{
    public class UserTagSystem : TSingleton<UserTagSystem>, IDisposable
    {
        private UnityAction mOnFreshCallback;

        private List<int> mTagList = new List<int>();

        /// <summary>
        /// Custom accessors over a plain delegate field; removal is skipped while no subscriber
        /// exists.
        /// </summary>
        public event UnityAction onFresh
        {
            add
            {
                mOnFreshCallback += value;
            }
            remove
            {
                if (mOnFreshCallback != null)
                {
                    mOnFreshCallback -= value;
                }
            }
        }

        /// <summary>
        /// 用户标签列表
        /// </summary>
        public IList<int> tagList
        {
            get
            {
                // Read-only view over the live list, so it reflects later replacements.
                return mTagList.AsReadOnly();
            }
        }

        /// <summary>
        /// 请求用户标签列表
        /// </summary>
        public void RequestUserTagList()
        {
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(ClientProtocol.UserTagList, null);
        }

        /// <summary>
        /// A null list keeps the current tags and fires no callback; otherwise the tags are
        /// replaced before the subscribers run.
        /// </summary>
        internal void OnServerNotifyTagList(List<int> list)
        {
            if (list == null)
            {
                return;
            }
            mTagList.Clear();
            mTagList.AddRange(list);
            OnNotifyTagListFresh();
        }

        private void OnNotifyTagListFresh()
        {
            if (mOnFreshCallback != null)
            {
                mOnFreshCallback();
            }
        }

        public bool HaveTag(int tag)
        {
            return mTagList.Contains(tag);
        }

        /// <summary>
        /// Clears the tags but keeps the onFresh subscribers.
        /// </summary>
        public void Dispose()
        {
            mTagList.Clear();
        }
    }
}
