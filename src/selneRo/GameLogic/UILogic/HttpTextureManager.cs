/*
 * Downloads textures over HTTP into per-type folders under the persistent data path, loads them
 * back as Texture2D, and tells waiting callers when a download ends. A caller asks through
 * GetHttpTexture or RequestGetTexture. Its callback is stored under a key made from the server id
 * and file name, and DownAsset starts an HttpManager download and records that key against it.
 * When UILogicManager reports the result, OnNotifyHttpDownLoadResult queues a texture update
 * event. FixedUpdate drains the queue, and OnUpdateTexture calls every callback stored for the key
 * with null and then drops the key, after which the caller reads the file with GetTexture.
 */
using System;
using System.Collections.Generic;
using xGameData.Config;
using xGameUtility;
using System.IO;
using selneRo.RemoteScript.DataMgr;
using selneRo.RemoteScript;
using UnityEngine.Events;
using UnityEngine;
using selneRo;

namespace selneRo.GameLogic.UILogic
{
    public class HttpTextureManager:TSingleton<HttpTextureManager>,IDisposable
    {
        /// <summary>
        /// One pending texture update: the event to raise and its argument, which for both events
        /// is the listener key string. RaiseAsyncEvent queues it and FixedUpdate hands it to
        /// RaiseTextureUpdateEvent.
        /// </summary>
        public  struct AsyncData
        {
            public TextureUpdateEvent eventType;
            public object param;
        }

        /// <summary>
        /// Base folder for all downloaded textures; GetTexDir appends a per-type subfolder to it.
        /// </summary>
        public static string rootPath = Application.persistentDataPath;
        public static string corpsIconDir ="/Coprs/Icons/";//军团图标地址
        public static string activityTextureDir = "/Activity/Textures/"; //活动图片地址
        //军团图标上传时，服务端默认填此字段，不经处理后直接返回
        public static readonly int CORPS_ICON_SERVERID = 1000;

        //图片下载类型
        public enum HttpDownLoadType
        {
            HDLT_null = 0,
            Corps = 1,
            Activity = 2,
        }

        
        //事件监听列表
        private Dictionary<string, UnityAction<object>> mDownEventDic = new Dictionary<string, UnityAction<object>>();
        /// <summary>
        /// GetTextureUpdateEventType maps Activity to UpdateActivityTexture and every other
        /// download type to UpdateCorpsIcon.
        /// </summary>
        public enum TextureUpdateEvent
        {
            UpdateCorpsIcon = 0,
            UpdateActivityTexture = 1,
        }

        /// <summary>
        /// Listeners per texture update event. The constructor registers OnUpdateTexture for both
        /// events, and other code can add its own through AddTextureUpdateEventListener.
        /// </summary>
        private Dictionary<TextureUpdateEvent, UnityAction<object>> mUIEventDic = new Dictionary<TextureUpdateEvent, UnityAction<object>>();
        /// <summary>
        /// Events waiting for FixedUpdate; enqueue and dequeue both take this queue's lock.
        /// </summary>
        private Queue<AsyncData> mAsyncQueue = new Queue<AsyncData>();
        //下载中的请求与其监听key
        private Dictionary<HttpManager, string> mPendingDownDic = new Dictionary<HttpManager, string>();

        /// <summary>
        /// Subscribes to the shared download result event and routes both texture events to
        /// OnUpdateTexture; Dispose removes these same registrations.
        /// </summary>
        public HttpTextureManager()
        {
            UILogicManager.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyHttpDownloadResult,
                OnNotifyHttpDownLoadResult);
            AddTextureUpdateEventListener(TextureUpdateEvent.UpdateCorpsIcon, OnUpdateTexture);
            AddTextureUpdateEventListener(TextureUpdateEvent.UpdateActivityTexture, OnUpdateTexture);
        }

        public void Dispose()
        {
            // Drops the stored download callbacks for every key at once.
            mDownEventDic.Clear();

            UILogicManager.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyHttpDownloadResult,
                               OnNotifyHttpDownLoadResult);
            RemoveTextureUpdateEventListener(TextureUpdateEvent.UpdateCorpsIcon, OnUpdateTexture);
            RemoveTextureUpdateEventListener(TextureUpdateEvent.UpdateActivityTexture, OnUpdateTexture);
        }

        #region 通用方法
        /// <summary>
        /// 获取图片 serverId：负数为不传
        /// </summary>
        /// <param name="type"></param>
        /// <param name="serverId"></param>
        /// <param name="texName"></param>
        /// <param name="weight"></param>
        /// <param name="height"></param>
        public Texture2D GetTexture(HttpDownLoadType type, int serverId, string texName, int weight = 100, int height = 100)
        {
            string path = rootPath;

            path = GetTexDir(type);

            // Non-negative ids are prefixed to the file name, matching the key that
            // RequestGetTexture and DownAsset build: server id 5 and "a.png" give the file
            // "5_a.png" in the type's folder, while id -1 gives "a.png".
            if (serverId >= 0)///负数不传
            {
                path = path + "/" + serverId + "_" + texName;
            }
            else
            {
                path = path + "/" + texName;
            }
            
            if (File.Exists(path))
            {
                try
                {
                    // The given size is only a starting size; LoadImage replaces the texture's
                    // size and contents with those of the decoded file.
                    Texture2D tex = new Texture2D(weight, height, TextureFormat.RGB24, false);
                    byte[] bytes = File.ReadAllBytes(path);
                    // An empty file falls through to the null result, as does a read or decode
                    // that throws.
                    if (bytes.Length > 0)
                    {
                        tex.LoadImage(bytes);
                        return tex;
                    }
                }
                catch (Exception e)
                {
                    DevDebug.LogError("GetTexture error: " + texName + ";" + e.ToString());
                }
            }
            // Null when the file is missing, empty or unreadable, so callers must check before
            // use.
            return null;
        }
        #endregion

        #region 获取http资源管理
        /// <summary>
        /// 获取http资源，如果此资源不存在，尝试去下载
        /// 其中serverId为数据库中的资源Id，如果为服务器图片则为服务器Id，如果为客户端图片则为客户端Id
        /// OnGet一定会调用，但可能返回的参数为空
        /// 可以传入客户端根目录下的相对url，例如：URL:"QQScore","WFShare"
        /// </summary>
        public void GetHttpTexture(HttpDownLoadType type, int serverId, string texName, UnityAction<object> OnGet,string url = "")
        {
            string path = rootPath;
            ///是否存在该资源
            path = GetTexDir(type);

            if (serverId >= 0)///负数不传
            {
                path = path + "/" + serverId + "_" + texName;
            }
            else
            {
                path = path + "/" + texName;
            }

            // When the file is already on disk the callback runs at once, inside this call;
            // otherwise it runs from FixedUpdate after the download ends. In both cases it
            // receives null, and the caller loads the image itself with GetTexture.
            if (File.Exists(path))
            {
                OnGet(null);
            }
            else
            {
                RequestGetTexture(type, serverId, texName, OnGet,url);
            }
        }

        /// <summary>
        /// 获取http资源，如果不存在则发起下载
        /// </summary>
        public void RequestGetTexture(HttpDownLoadType type, int serverId, string iconName, UnityAction<object> listener,string url = "")
        {
            string key = string.Empty;

            if (serverId >= 0)///负数不传
            {
                key = (serverId.ToString() + "_" + iconName);
            }
            else
            {
                key = iconName;
            }

            // A key that is already present means a download for the same file is under way, so no
            // second request is sent and the listener just joins those already waiting on that
            // key.
            if (!mDownEventDic.ContainsKey(key))
            {
                // Time.time goes into the query string, so each request URL differs from earlier
                // ones for the same file.
                float timeVal = Time.time;

                DownAsset(type, GetTexDir(type), serverId, iconName, timeVal, url);
            }
            // Registering after the download has started is enough here, because the result
            // reaches listeners through the queue rather than directly from the download.
            AddEventListener(key, listener);
        }

        /// <summary>
        /// 讲http图片下载到本地目录
        /// </summary>
        /// <param name="type">图片类型</param>
        /// <param name="dir">保存的路径</param>
        /// <param name="serverId">服务器标识</param>
        /// <param name="name">图片名字</param>
        /// <param name="time">时间，用以刷新</param>
        public void DownAsset(HttpDownLoadType type, string dir, int serverId, string name, float time, string url = "")
        {
            HttpManager http = null;
            // An empty url selects the path that RemoteServerIconPathMgr returns for 1.
            if(url == string.Empty)
            {
                url = TSingleton<RemoteServerIconPathMgr>.GetInstance().GetIconPath(1);//默认为军团Icon
            }
            string Uieurl =string.Empty;
            if (serverId >= 0)///负数不传
            {
                // The HttpManager is tagged with this class's name; OnNotifyHttpDownLoadResult
                // ignores results that carry any other tag.
                http = new HttpManager(dir, name, false, serverId, typeof(HttpTextureManager).Name);
                // For id 5, name "a.png" and time 12.5, the address is the base url followed by
                // "5/a.png?12.5".
                Uieurl = url + serverId + "/" + name + "?" + time;
            }
            else
            {
                // With a negative id, the HttpManager gets dir + name as its path and the request
                // goes to the bare url plus the time query, so the name is not part of the
                // address.
                http = new HttpManager(dir + name, name, false, serverId, typeof(HttpTextureManager).Name);
                Uieurl =  url + "?" + time;
            }

            if (http != null)
            {
                // Stored as an int so that a failed result can be mapped back to its texture
                // event.
                http.type = (int)type;
                // The key is recorded before the download starts, so the result handler can find
                // it from the HttpManager alone, which it needs when the download fails.
                lock (mPendingDownDic)
                {
                    mPendingDownDic[http] = serverId >= 0 ? (serverId.ToString() + "_" + name) : name;
                }
                http.AsyDownLoad(Uieurl);
            }
        }

        /// <summary>
        /// 返回http资源保存的目录,并创建该目录
        /// </summary>
        public string GetTexDir(HttpDownLoadType type)
        {
            string path = rootPath;
            
            // Corps and Activity get their own subfolders; HDLT_null and any other value leave the
            // path as rootPath.
            switch (type)
            {
                case HttpTextureManager.HttpDownLoadType.Corps:
                    path = rootPath + corpsIconDir;
                    break;
                case HttpTextureManager.HttpDownLoadType.Activity:
                    path = rootPath + activityTextureDir;
                    break;
            }
            
            // This makes even a plain lookup such as GetTexture create the folder when it is
            // missing.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }
        #endregion

        #region http图片回调事件

        /// <summary>
        /// 
        /// 由于需求问题,导致下载的通用问题.
        /// 军团Icon图片需要传入随机的文件名。
        /// 服务端返回的是重定向URL。 客户端并不能与UI直接对应 需要服务端为多个资源访问设计返回URL规定？
        /// 根据业务调用和服务端设定。 目前可以通过接口传递 http_user_key = 调用者
        /// </summary>
        /// <param name="param"></param>
        private void OnNotifyHttpDownLoadResult(object param)
        {
            string iconName;
            // Handles only HttpManager results raised for this class. Other users of the same
            // event, such as mail, are ignored. A failed download still notifies its listeners.
            if (param is HttpManager)
            {
                HttpManager net = (HttpManager)param;

                ///避免与邮箱冲突业务
                if (net.user_target_type != typeof(HttpTextureManager).Name)
                {
                    return;
                }

                // The entry is removed whether the download succeeded or not, so each HttpManager
                // stays recorded only until its result arrives.
                string pendingKey = null;
                lock (mPendingDownDic)
                {
                    if (mPendingDownDic.TryGetValue(net, out pendingKey))
                    {
                        mPendingDownDic.Remove(net);
                    }
                }

                // On failure, the recorded key is queued with the event for the stored download
                // type; when no key was recorded, nothing is raised.
                if (net.error_code != 0)
                {
                    if (pendingKey != null)
                    {
                        RaiseAsyncEvent(GetTextureUpdateEventType((HttpDownLoadType)net.type), pendingKey);
                    }
                    return;
                }
                /////根据文件PATH 设置图片
                iconName = net.GetResultString();
            }
            else
            {
                return;
            }

            if (string.IsNullOrEmpty(iconName))
            {
                return;
            }
            //此处传入用来解析类型
            TextureUpdateEvent eventName = TextureUpdateEvent.UpdateCorpsIcon;
            ////格式化字段 得到类型
            string[] tempStrArr = iconName.Split('_');
            // The result is read as "<download type number>_<listener key>". For "1_5_a.png" the
            // first part is "1", the key left after removing it and the underscore is "5_a.png",
            // and 1 is Corps, giving UpdateCorpsIcon. A first part that is not a number keeps
            // UpdateCorpsIcon.
            if (tempStrArr != null && tempStrArr.Length > 0)
            {
                //// 避免Corps_Corps_xxx_xxx.jpg
                /// 出现Corpsxxx_之类的名字。
                int index = tempStrArr[0].Length + 1;
                iconName = iconName.Substring(index);

                int tempEvents = 0;
                if (int.TryParse(tempStrArr[0], out tempEvents))
                {
                    HttpDownLoadType type = (HttpDownLoadType)tempEvents;
                    eventName = GetTextureUpdateEventType(type);
                }
            }
            // The event is queued, not raised directly, so listeners see it on the next
            // FixedUpdate.
            RaiseAsyncEvent(eventName, iconName);
        }

        private TextureUpdateEvent GetTextureUpdateEventType(HttpTextureManager.HttpDownLoadType type)
        {
            // Returned for Corps and also for HDLT_null or any unknown value.
            TextureUpdateEvent eventType = TextureUpdateEvent.UpdateCorpsIcon;
            switch (type)
            {
                case HttpTextureManager.HttpDownLoadType.Corps:
                    eventType = TextureUpdateEvent.UpdateCorpsIcon;
                    break;
                case HttpTextureManager.HttpDownLoadType.Activity:
                    eventType = TextureUpdateEvent.UpdateActivityTexture;
                    break;
            }
            return eventType;
        }

        private void RaiseAsyncEvent(TextureUpdateEvent eventType, object param)
        {
            AsyncData data;
            data = new AsyncData();
            data.eventType = eventType;
            data.param = param;

            // The queue separates the result notification from the listener calls, which happen
            // only in FixedUpdate.
            lock (mAsyncQueue)
            {
                mAsyncQueue.Enqueue(data);
            }

        }

        public void FixedUpdate()
        {
            // Drains until empty, in arrival order, so events queued while listeners run are
            // handled in the same call. Nothing in this class calls FixedUpdate, so queued results
            // wait until its owner does.
            while (mAsyncQueue.Count > 0)
            {
                AsyncData nextAsyncData;

                lock (mAsyncQueue)
                {
                    nextAsyncData = mAsyncQueue.Dequeue();
                }
                RaiseTextureUpdateEvent(nextAsyncData.eventType, nextAsyncData.param);

            }
        }

        private void OnUpdateTexture(object param)
        {
            // The parameter is the listener key; the cast throws if these events are raised with
            // anything other than a string.
            string iconName = (string)param;

            RaiseUIEvent(iconName, null);
            // Removing the whole key after the calls makes each callback run once per download and
            // lets the next RequestGetTexture for that file start a new download.
            RemoveEventListener(iconName, null);
        }

        private void AddEventListener(string iconName, UnityAction<object> listener)
        {
            if (mDownEventDic.ContainsKey(iconName))
            {
                // Combining keeps every listener, so the same listener added twice is called
                // twice.
                mDownEventDic[iconName] = (UnityAction<object>)Delegate.Combine(mDownEventDic[iconName], listener);
            }
            else
            {
                mDownEventDic.Add(iconName, listener);
            }
        }

        public void RemoveEventListener(string iconName, UnityAction<object> listener)
        {
            if (mDownEventDic.ContainsKey(iconName))
            {
                // A null listener removes the key with all its callbacks; a given listener is
                // removed only from the combined delegate.
                if (listener != null)
                {
                    mDownEventDic[iconName] = (UnityAction<object>)Delegate.Remove(mDownEventDic[iconName], listener);
                }
                else
                {
                    mDownEventDic.Remove(iconName);
                }
            }
        }

        public void RaiseUIEvent(string iconName, object param)
        {
            // Each entry of the invocation list is invoked separately with the same argument; a
            // key that is missing or holds null does nothing.
            if (mDownEventDic.ContainsKey(iconName) && mDownEventDic[iconName] != null)
                foreach (Delegate del in mDownEventDic[iconName].GetInvocationList())
                {
                    UnityAction<object> callback = del as UnityAction<object>;

                    if (callback != null)
                    {
                        callback(param);
                    }
                }
        }


        /// <summary>
        /// Follows the same combining rule as AddEventListener, keyed by event type instead of by
        /// file key.
        /// </summary>
        public void AddTextureUpdateEventListener(TextureUpdateEvent eventName, UnityAction<object> listener)
        {
            if (mUIEventDic.ContainsKey(eventName))
            {
                mUIEventDic[eventName] = (UnityAction<object>)Delegate.Combine(mUIEventDic[eventName], listener);
            }
            else
            {
                mUIEventDic.Add(eventName, listener);
            }
        }

        public void RemoveTextureUpdateEventListener(TextureUpdateEvent eventName, UnityAction<object> listener)
        {
            if (mUIEventDic.ContainsKey(eventName))
            {
                if (listener != null)
                {
                    mUIEventDic[eventName] = (UnityAction<object>)Delegate.Remove(mUIEventDic[eventName], listener);
                }
                else
                {
                    mUIEventDic.Remove(eventName);
                }
            }
        }

        /// <summary>
        /// FixedUpdate calls this with queued data; calling it directly runs the listeners at once
        /// and bypasses the queue.
        /// </summary>
        public void RaiseTextureUpdateEvent(TextureUpdateEvent eventName, object param)
        {
            if (mUIEventDic.ContainsKey(eventName) && mUIEventDic[eventName] != null)
                foreach (Delegate del in mUIEventDic[eventName].GetInvocationList())
                {
                    UnityAction<object> callback = del as UnityAction<object>;

                    if (callback != null)
                    {
                        callback(param);
                    }
                }
        }
        #endregion
    }
}
