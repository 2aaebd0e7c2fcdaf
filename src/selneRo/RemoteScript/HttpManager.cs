/*
 * HttpManager.AsyDownLoad asks the HttpTaskNumMgr singleton for one of ten slots, or is queued if
 * none is free. It then begins an asynchronous HttpWebRequest guarded by a thread-pool wait that
 * aborts the request on timeout. ResponseCallback opens a temporary file through WebReqState, and
 * ReadDataCallback chains reads into it until the stream ends, then renames the file to its final
 * name. Success and final failure both raise UILogicEvent_NotifyHttpDownloadResult with the
 * HttpManager; HttpTaskNumMgr listens for it to free a slot and start the oldest queued task.
 * Exceptions at any step lead to retryDownLoad, and every attempt of a task shares one retryTimes
 * counter.
 */
using UnityEngine;
using System.Net;
using System.IO;
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.UILogic;
namespace selneRo.RemoteScript
{
    // State of request is asynchronous.
    class WebReqState
    {
        public System.Net.HttpWebResponse WebResponse;
        public Stream OrginalStream;
        public const int BufferSize = 524288;       // 512k
        public byte[] Buffer;
        public FileStream fs;

        public WebReqState(string path)
        {
            Buffer = new byte[BufferSize];
            fs = new FileStream(path, FileMode.Create);
        }
    }

    /// <summary>
    /// Caps simultaneous downloads with a counter of running tasks and a FIFO queue of tasks that
    /// found no free slot, both guarded by _taskLock.
    /// </summary>
    class HttpTaskNumMgr
    {
        private class HttpTaskInfo
        {
            public HttpManager httpTask;
            public string url;
        }

        private const int _maxTaskNum = 10;        //HTTP 下载最大并发量
        static HttpTaskNumMgr _httpTaskNumMgr;
        private int _curTaskIng;                   //当前正在下载的任务数
       
        List<HttpTaskInfo> _listHttpTask = new List<HttpTaskInfo>();
        private readonly object _taskLock = new object();

        public HttpTaskNumMgr()
        {
            // Every raised download result, success or final failure, frees one slot through
            // _OnNotifyHttpDownComplete.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyHttpDownloadResult, _OnNotifyHttpDownComplete);
        }

        public static HttpTaskNumMgr GetInstance()
        {
            if (_httpTaskNumMgr == null)
            {
                _httpTaskNumMgr = new HttpTaskNumMgr();
            }

            return _httpTaskNumMgr;
        }

        public bool CanStartHttpTask(HttpManager httpTask, string url)
        {
            lock (_taskLock)
            {
                // With all ten slots taken, the task and its URL are queued, and false tells
                // AsyDownLoad to return without sending anything.
                if (_curTaskIng >= _maxTaskNum)
                {
                    HttpTaskInfo httpTaskInfo = new HttpTaskInfo();
                    httpTaskInfo.httpTask = httpTask;
                    httpTaskInfo.url = url;
                    _listHttpTask.Add(httpTaskInfo);
                    return false;
                }

                _curTaskIng++;
                return true;
            }
        }

        private void startQueueTask()
        {
            HttpTaskInfo next = null;
            lock (_taskLock)
            {
                if (_listHttpTask.Count > 0)
                {
                    // Takes the oldest queued task; if the slots have filled again meanwhile, its
                    // AsyDownLoad call just queues it once more.
                    next = _listHttpTask[0];
                    _listHttpTask.RemoveAt(0);
                }
            }
            if (next != null)
            {
                // AsyDownLoad takes the slot through CanStartHttpTask.
                next.httpTask.AsyDownLoad(next.url);
            }
        }

        private void _OnNotifyHttpDownComplete(object param)
        {
            lock (_taskLock)
            {
                _curTaskIng --;
            }

            startQueueTask();
        }
    }

    public class HttpManager
    {
        /// <summary>
        /// retryTimes counts from the first attempt, and retryDownLoad loops only while it is at
        /// most 3, so a task sends at most four requests in all: the first plus three retries.
        /// </summary>
        private const int maxRetryTimes = 3;
        private const int defaultTimeOut = 30000;   //http超时时间，当前30s
        /// <summary>
        /// Data is written to the save path plus this suffix and renamed to the plain path only
        /// after the stream ends.
        /// </summary>
        private const string m_strDownTmp = ".selneroTmp";   //正在下载中间记录

        public string user_target_type;
        public int type = -1;
        public string path;
        public string assetName;
        public int serverId;
        public bool bForceDownload;
        public int retryTimes;
        public string url ;

        public int error_code;
        public string error;

        public string m_pathSave = string.Empty; 
        /// <summary>
        /// Shared by all instances and summed across every read; nothing in this class resets it.
        /// </summary>
        public static int m_nCurDownLoadTotalLen = 0;     ////当前批量下载的总大小
        
        public HttpManager(string _path, string _assetName, bool _bForceDownload, int _serverId, string _user_target_type)
        {
            serverId = _serverId;
            path = _path;
            assetName = _assetName;
            bForceDownload = _bForceDownload;
            user_target_type = _user_target_type;
            retryTimes = 0;
        }

        /// <summary>
        /// For example, with type -1 and assetName "a.png", serverId -1 gives "-1_a.png" and
        /// serverId 5 gives "-1_5_a.png".
        /// </summary>
        public string GetResultString()
        {
            return serverId <= 0 ? (type + "_" + assetName) : (type + "_" + serverId + "_" + assetName);
        }

        void sendNetError(bool bException)
        {
            // Only a final failure reports: it sets error_code to -1 and raises the same result
            // event as a success, which also frees this task's slot.
            if (bException)
            {
                string sForceDownZipFile = (!bForceDownload) ? string.Empty : "-1";
                error_code = -1;

                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyHttpDownloadResult, this);
            }
        }

        void retryDownLoad()
        {
            // retry
            bool bException = true;

            while (bException && retryTimes <= maxRetryTimes)
            {
                // Each retry blocks the calling thread for one second; that thread may be the
                // caller of AsyDownLoad or a callback thread.
                System.Threading.Thread.Sleep(1000);
                // Appends one random digit from 0 to 9 to the stored URL, so the URL grows by a
                // character per retry; for example, "x?3.5" becomes "x?3.57".
                url += new System.Random().Next(10);
                // A false result only means the request was sent; a later failure reaches
                // retryDownLoad again from the callbacks.
                bException = startHttpRequest(url);
            }
            sendNetError(bException);
        }

        /// <summary>
        /// Runs once when the wait registered in startHttpRequest times out; aborting makes the
        /// pending EndGetResponse throw, which leads to a retry.
        /// </summary>
        static private void timeOutCallback(object state, bool timedOut)
        {
            if (timedOut)
            {
                HttpWebRequest request = state as HttpWebRequest;
                if (request != null)
                {
                    request.Abort();
                }
            }
        }

        private bool startHttpRequest(string url)
        {
            bool bException = false;

            try
            {
                retryTimes++;
               System.Net.HttpWebRequest m_Request = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
                // Timeout does not govern BeginGetResponse, so the registered wait below enforces
                // the 30 s limit on the asynchronous request.
                m_Request.Timeout = defaultTimeOut;
               m_Request.ReadWriteTimeout = 60000;
               IAsyncResult result = m_Request.BeginGetResponse(new AsyncCallback(ResponseCallback), m_Request);

                //响应超时网始  
                System.Threading.ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle,
                        new System.Threading.WaitOrTimerCallback(timeOutCallback),
                        m_Request,
                        defaultTimeOut,
                        true
                        );
            }
            catch (WebException wex)
            {
                // Failures to create or send the request are reported by returning true, not by
                // throwing.
                bException = true;
            }
            catch (System.Exception ex)
            {
                bException = true;
            }
            return bException;
        }

        public void AsyDownLoad(string url)
        {
            this.url = url;
            // With no free slot, the task is queued and later restarted by HttpTaskNumMgr with
            // this same URL.
            if (!HttpTaskNumMgr.GetInstance().CanStartHttpTask(this, url))
            {
                return;
            }

            bool bException = startHttpRequest(url);
            if (bException)
            {
                retryDownLoad();
            }
        }

        void ResponseCallback(IAsyncResult ar)
        {
            bool bException = false;
            try
            {
                HttpWebRequest request = ar.AsyncState as HttpWebRequest;
                if (request == null)
                {
                    return;
                }
                HttpWebResponse response = request.EndGetResponse(ar) as HttpWebResponse;
                // A non-OK status closes the response and returns without a file, a retry or a
                // result event.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    response.Close();
                    return;
                }
                // For example, with serverId 7 and assetName "a.png" the file is path/7_a.png plus
                // the suffix, with path as a directory; with -1, path itself is the file name
                // before the suffix.
                if (serverId != -1)
                {
                    m_pathSave = path + "/" + serverId + "_" + assetName + m_strDownTmp;
                }
                else
                {
                    m_pathSave = path + m_strDownTmp;
                }

                if (File.Exists(m_pathSave))
                {
                    File.Delete(m_pathSave);
                }

                WebReqState state = new WebReqState(m_pathSave);
                state.WebResponse = response;

                Stream stream = response.GetResponseStream();
                state.OrginalStream = stream;
                // Starts the chain: each completed read writes its bytes and begins the next read
                // with the same state.
                stream.BeginRead(state.Buffer, 0, WebReqState.BufferSize, new AsyncCallback(ReadDataCallback), state);
            }
            catch (WebException wex)
            {
                bException = true;
            }
            catch (System.Exception ex)
            {
                bException = true;
            }

            if (bException)
            {
                retryDownLoad();
            }
        }

        void ReadDataCallback(IAsyncResult ar)
        {
            bool bException = false;
            WebReqState state = ar.AsyncState as WebReqState;
            try
            {
                int read = state.OrginalStream.EndRead(ar);
                if (read > 0)
                {
                    m_nCurDownLoadTotalLen += read;//当前下载的总大小

                    state.fs.Write(state.Buffer, 0, read);
                    state.fs.Flush();
                    state.OrginalStream.BeginRead(state.Buffer, 0, WebReqState.BufferSize, new AsyncCallback(ReadDataCallback), state);
                }
                else
                {
                    state.fs.Close();
                    state.OrginalStream.Close();
                    state.WebResponse.Close();
                    if (File.Exists(m_pathSave))
                    {
                        // Cutting the suffix gives the final path; for example, "a.png.selneroTmp"
                        // becomes "a.png".
                        string realPath = m_pathSave.Substring(0, m_pathSave.Length - m_strDownTmp.Length);
                        // File.Move throws when the destination exists, so an older copy is
                        // deleted first.
                        if (File.Exists(realPath))
                        {
                            File.Delete(realPath);
                        }
                        File.Move(m_pathSave, realPath);
                    }
                    // Raised on success with this instance, so HttpTaskNumMgr's listener frees the
                    // slot and starts the next queued task.
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyHttpDownloadResult, this);
                }
            }
            catch (WebException wex)
            {
                bException = true;
            }
            catch (System.Exception ex)
            {
                bException = true;
            }

            if (bException)
            {
                if (state != null)
                {
                    // Each Close has its own try, so one failing close does not skip the others;
                    // any retry then starts over, and its ResponseCallback deletes the partial
                    // file.
                    try { state.fs.Close(); } catch (System.Exception) { }
                    try { state.OrginalStream.Close(); } catch (System.Exception) { }
                    try { state.WebResponse.Close(); } catch (System.Exception) { }
                }
                retryDownLoad();
            }
        }
    }
}
