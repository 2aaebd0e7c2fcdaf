/*
 * Stores server icon images as files under Application.persistentDataPath, named
 * "serverId_iconName", and downloads missing ones over HTTP. Callers ask for an icon and pass a
 * listener. The first request for a name starts a download, and later requests for the same name
 * only add listeners to one multicast delegate. RaiseUIEvent calls every listener registered for a
 * name, and getIconTexture loads the saved file into a Texture2D. Icon ids below 10000 use
 * built-in icons and are never downloaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.UIDataManager;
using selneRo.RemoteScript.DataMgr;
using xGameUtility;
namespace selneRo.RemoteScript
{
    // 服务器图标管理器
    public class SummonerIconMgr : TSingleton<SummonerIconMgr>, IDisposable
    {
        /// <summary>
        /// Base URL fetched from RemoteServerIconPathMgr, refreshed on each download.
        /// </summary>
        string _strUrl;

        string _rootPath = Application.persistentDataPath;

        // Cache event listeners.
        private Dictionary<string, UnityAction<object>> m_dicEventListeners = new Dictionary<string, UnityAction<object>>();
        #region interface
        public Texture2D getIconTexture(int serverId, string strIcon)
        {
            // For example, server 3 and icon "10005.jpg" give persistentDataPath + "/3_10005.jpg".
            string path = _rootPath + "/" + serverId.ToString() + "_" + strIcon;

            // 文件不存在。
            if (!File.Exists(path))
            {
                return null;
            }
            // This is only the starting size; LoadImage replaces it with the decoded image's own
            // size.
            Texture2D texture = new Texture2D(100, 100);
            byte[] headImage = File.ReadAllBytes(path);
            // An empty file returns null, and the texture created above is dropped.
            if (headImage.Length > 0)
            {
                texture.LoadImage(headImage);
                return texture;
            }
            return null;
        }

        public void requestGetSummonerIcon(int serverId, string iconName, UnityAction<object> listener)
        {
            // The key uses the same "serverId_iconName" form as the file name, so listeners and
            // saved files line up.
            string fullName = serverId.ToString() + "_" + iconName;

            // 先判断是不是已经存在。
            if (!m_dicEventListeners.ContainsKey(fullName))
            {
                // The request time goes into the URL's query string, so each download URL differs
                // from the previous one.
                _time = UnityEngine.Time.time;
                // The root path and the file name are joined with '|' so that DownAsset can split
                // them apart again; the root path must therefore contain no '|'.
                DownAsset(_rootPath + "|" + fullName);

            }
            // The listener is added whether or not a download started; adding the same delegate
            // twice makes it run twice.
            AddEventListener(fullName, listener);
        }

        public void GetCharIcon(int serverId, int charIconId, UnityAction<object> OnCanGet)
        {
            // Ids below 10000 answer at once with null, and so does an icon already on disk; only
            // a missing file for a higher id leads to a download.
            if (charIconId < 10000)
            {
                OnCanGet(null);
            }
            else
            {
                string path = _rootPath + "/" + serverId + "_" + charIconId + ".jpg";
                if (File.Exists(path))
                {
                    OnCanGet(null);
                }
                else
                {
                    requestGetSummonerIcon(serverId, charIconId.ToString() + ".jpg", OnCanGet);
                }
            }
        }

        /// <summary>
        /// The synchronous version: ids below 10000 come from TextureResMgr's default icons, and
        /// the others come from the saved file, or null if it is not there yet.
        /// </summary>
        public Texture2D GetCharIcon(int serverId, int charIconId)
        {
            if (charIconId < 10000)
            {
                return TextureResMgr.Instance.GetDefaultMasterIcon(charIconId);
            }
            return getIconTexture(serverId, charIconId.ToString() + ".jpg");
        }
        #endregion

        #region Download
        float _time = 0;
        void DownAsset(object file)
        {
            // For example, "root|3_10005.jpg" splits into root and "3_10005.jpg", and then into
            // "3" and "10005.jpg". An icon name such as "a_b.png" would leave only "a" in
            // strIcon[1].
            string[] str = file.ToString().Split(new char[] { '|' });

            string[] strIcon = str[1].Split(new char[] { '_' });

            //Convert serverId from string to int.
            int serverId = Convert.ToInt32(strIcon[0]);
            HttpManager http = new HttpManager(str[0], strIcon[1], false, serverId, typeof(SummonerIconMgr).Name);
            string serverIdPath = strIcon[0];

            // Always asks for icon path index 1.
            _strUrl = TSingleton<RemoteServerIconPathMgr>.GetInstance().GetIconPath(1);

            // For example, the base URL + "3/10005.jpg?" + the time, such as "3/10005.jpg?12.5".
            http.AsyDownLoad(_strUrl + serverIdPath + "/" + strIcon[1] + "?" + _time);
        }
        #endregion

        #region Clear
		public void Dispose()
		{
            // After this the dictionary is null, so any later request, removal or raise throws;
            // Dispose must be the last call.
            m_dicEventListeners.Clear();
            m_dicEventListeners = null;
		}
        #endregion

        #region Event
        /// <summary>
        /// Add event listener.
        /// </summary>
        /// <param name="iconName">Icon name.</param>
        /// <param name="listener">Listener.</param>
        private void AddEventListener(string iconName, UnityAction<object> listener)
        {
            if (m_dicEventListeners.ContainsKey(iconName))
            {
                // += builds one multicast delegate for each icon name.
                m_dicEventListeners[iconName] += listener;
            }
            else
            {
                m_dicEventListeners.Add(iconName, listener);
            }
        }

        /// <summary>
        /// Remove event listener.
        /// </summary>
        /// <param name="iconName">Icon name.</param>
        /// <param name="listener">Listener.</param>
        public void RemoveEventListener(string iconName, UnityAction<object> listener)
        {
            if (m_dicEventListeners.ContainsKey(iconName))
            {
                if (listener != null)
                {
                    // Removing the last listener leaves the key in place with a null value, so a
                    // later request for that name adds a listener without starting a new download.
                    // Passing null removes the key entirely.
                    m_dicEventListeners[iconName] -= listener;
                }
                else
                {
                    m_dicEventListeners.Remove(iconName);
                }
            }
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="iconName">Icon name.</param>
        /// <param name="param">Parameter.</param>
        public void RaiseUIEvent(string iconName, object param)
        {
            // Find out whether event listeners exist.
            if (m_dicEventListeners.ContainsKey(iconName) && m_dicEventListeners[iconName] != null)
            {
                // Get all the callback functions from event listeners.
                Delegate[] funcDelegates = m_dicEventListeners[iconName].GetInvocationList();
                // The loop walks a snapshot of the invocation list. An exception thrown by one
                // listener stops the listeners after it from being called.
                for (int funcIndex = 0; funcIndex < funcDelegates.Length; funcIndex++)
                {
                    // Invoke callback function one by one.
                    UnityAction<object> func = (UnityAction<object>)funcDelegates[funcIndex];
                    // Listeners stay registered after they are called, so a later raise for the
                    // same name calls them again.
                    func(param);
                }
            }
        }
        #endregion

    }
}
