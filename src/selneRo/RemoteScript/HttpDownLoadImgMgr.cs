/*
 * Fetches a file into Application.persistentDataPath through HttpManager and keeps a multicast
 * listener for each asset name, which InvokeEventCB calls with the asset name and a result value.
 * Only the first request for an asset name starts a download while its entry exists; later
 * requests just join its listeners. CHttpMsg pairs a model string with an error string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using xGameUtility;

namespace selneRo.RemoteScript
{
    public class HttpDownLoadMgr : TSingleton<HttpDownLoadMgr>, IDisposable
    {
        Dictionary<string, Action<object, object>> m_dicEventListeners = new Dictionary<string, Action<object, object>>();
        public HttpDownLoadMgr()
        {
        }

        public void ClearData()
        {
            m_dicEventListeners.Clear();
        }
  
        public void requestGetFile(string url, string AssetName, Action<object, object> listener, bool bForceDownload = false)
        {
            // An entry stays until RemoveEventListener with a null listener or ClearData removes
            // it, so even an entry left with no listeners blocks a new download.
            if (!m_dicEventListeners.ContainsKey(AssetName))
            {
                // Appending the current game time makes each request URL differ.
                url += "?" + Time.time; 
                string[] strpath = AssetName.Split('/');
                string path = Application.persistentDataPath + "/";                
                // Creates each directory of AssetName except its last segment; for example,
                // "icons/a/b.png" creates icons/ and icons/a/ under the data path.
                for (int i = 0; i < strpath.Length - 1; i++)
                {
                    path += strpath[i] + "/";
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
                // The fields travel joined by '|' and DownAsset splits them back, so neither the
                // URL nor AssetName may contain '|'.
                DownAsset(url + "|" + AssetName + "|" + Application.persistentDataPath + "/", bForceDownload);
            }
            AddEventListener(AssetName, listener);
        }

        private void DownAsset(object file, bool bForceDownload)
        {
            string[] param = file.ToString().Split('|');
            string path = param[2] + param[1];
            // The final path is the data root plus AssetName, and serverId -1 makes HttpManager
            // save to that path plus its temporary suffix.
            HttpManager asynHttp = new HttpManager(path, param[1], bForceDownload, -1, typeof(HttpDownLoadMgr).Name);
            asynHttp.AsyDownLoad(param[0]);
        }

        public void Dispose()
        {
            m_dicEventListeners.Clear();
            m_dicEventListeners = null;
        }
        private void AddEventListener(string iconName, Action<object, object> listener)
        {
            if (m_dicEventListeners.ContainsKey(iconName))
                m_dicEventListeners[iconName] = m_dicEventListeners[iconName] + listener;
            else
                m_dicEventListeners.Add(iconName, listener);
        }
        public void RemoveEventListener(string iconName, Action<object, object> listener)
        {
            if (m_dicEventListeners.ContainsKey(iconName))
            {
                if (listener != null)
                    m_dicEventListeners[iconName] = m_dicEventListeners[iconName] - listener;
                else
                {
                    m_dicEventListeners.Remove(iconName);
                }
            }
        }
        public void InvokeEventCB(string iconName, object param)
        {
            if (m_dicEventListeners.ContainsKey(iconName))
            {
                if (m_dicEventListeners[iconName] != null)
                {
                    var arrays = m_dicEventListeners[iconName].GetInvocationList();
                    for (int i = 0; i < arrays.Length; ++i)
                    {
                        var action = ((Action<object, object>)arrays[i]);
                        action(iconName, param);
                    }
                }
            }
        }
    }

    public class CHttpMsg
    {
        public string model;
        public string error;

        public CHttpMsg(string m, string e)
        {
            model = m;
            error = e;
        }
    }
}
