/*
 * Loads a replay record that is stored as numbered chunk files, reading each chunk from a local
 * cache folder and downloading missing chunks over HTTP into that folder. It also keeps the
 * tournament stages and match lists that are requested from the server. OBRecordLoadTask is a
 * polled state machine: Begin must run first, then Update is called repeatedly, and each call
 * either moves to the next chunk, starts a download or a background read, or reports the end (1
 * for success, -1 for failure). A finished download does not advance the index, so the next Update
 * reads that same chunk through the local path. OBTourment serves steps and match lists from its
 * cache and asks the server only when the cache is empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;
using xGameUtility;
using selneRo.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.OB;

namespace selneRo.GameLogic.OB
{
    /// <summary>
    /// Walks chunks named RemoteName-0, RemoteName-1 and so on, and hands each one to m_onGetFile
    /// until the callback reports the last chunk or a step fails. The failure reason is left in
    /// OBRecordSystem.RecordError.
    /// </summary>
    internal class OBRecordLoadTask
    {
        CRecordInfo m_recInfo = null;
        /// <summary>
        /// True while a download or a background read is pending; UpdateLoad returns 0 without
        /// starting new work until a callback clears it.
        /// </summary>
        bool m_bGetting = false;
        /// <summary>
        /// Whether a failed download is tried again on a later Update; it is cleared when
        /// m_iRetryTimes runs out.
        /// </summary>
        bool m_bRetryGetFile = false;
        /// <summary>
        /// Once set, UpdateLoad stops fetching and reports 1 or -1 from m_bGetRes on every call.
        /// </summary>
        bool m_bStopGet = false;
        bool m_bGetRes = false;
        bool m_bFinish = false;
        /// <summary>
        /// Stays -1 until Begin sets it to 0, and UpdateLoad refuses to run while it is negative.
        /// </summary>
        int m_iCurrentFileIdx = -1;
        int m_iRetryTimes = 0;
        /// <summary>
        /// Name of the chunk being fetched. The download and read callbacks on other threads use it
        /// to build the save and read path.
        /// </summary>
        string m_strFileRequest = null;

        /// <summary>
        /// The return value drives the loop: above 0 marks the last chunk, 0 asks for the next
        /// chunk, below 0 is a failure.
        /// </summary>
        public delegate int onGetFile(FileStream fs);
        public onGetFile m_onGetFile = null;
        private System.Threading.Thread m_ThreadLoading;
        private bool m_bMultiThread;

        private string LocalDir()
        {
            // Without a record, the bare cache root is used; otherwise each record gets its own
            // subfolder, RemoteName plus "_d/".
            if (m_recInfo == null)
                return OBRecordSystem.m_strLocalRoot;
            return OBRecordSystem.m_strLocalRoot + m_recInfo.RemoteName + "_d/";
        }

        public bool IsFinish()
        {
            return m_bFinish;
        }

        public CRecordInfo GetRecordInfo()
        {
            return m_recInfo;
        }


        /// <summary>
        /// Resets all progress flags and starts from chunk 0. It returns false, changing nothing,
        /// while a fetch is still pending. It also creates the record's cache folder so that
        /// downloads can be saved into it.
        /// </summary>
        public bool Begin(CRecordInfo recInfo, bool bRetry, int iRetryTimes, onGetFile getfilecallback, bool bMultiThread = false)
        {
            if (m_bGetting)
            {
                return false;
            }
            m_recInfo = recInfo;
            // The back-link from the record marks it as being loaded; Update clears it again once
            // the task ends.
            m_recInfo.m_LoadTask = this;
            m_bRetryGetFile = bRetry;
            m_iRetryTimes = iRetryTimes;
            m_iCurrentFileIdx = 0;
            m_onGetFile = getfilecallback;
            m_bStopGet = false;
            m_bGetRes = false;
            m_bFinish = false;
            m_bMultiThread = bMultiThread;
            string path = LocalDir();
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return true;
        }

        /// <summary>
        /// Swaps in a new record object without touching the chunk index or the flags, so loading
        /// resumes where it stopped.
        /// </summary>
        public void UpdateRecordInfo(CRecordInfo recInfo)
        {
            m_recInfo = recInfo;
            m_recInfo.m_LoadTask = this;
        }

        public void Stop()
        {
            m_bStopGet = true;
        }

        /// <summary>
        /// Completion path of a background read: success moves to the next chunk, and failure stops
        /// the task and records a load error.
        /// </summary>
        private void StopGetLocalFile(bool bRes)
        {
            if (m_bGetting == false)
            {
                Debug.LogError("OBRecordLoadTask StopGetLocalFile m_bGettingLocal is false");
            }
            m_bGetRes = bRes;
            if (!m_bGetRes)
            {
                m_bStopGet = true;
            }
            else
            {
                m_iCurrentFileIdx++;
            }
            m_bGetting = false;
            if (!bRes)
            {
                OBRecordSystem.GetInstance().RecordError = eRecordError.eRecordError_LoadFile;
            }
        }

        /// <summary>
        /// Runs on the loading thread that GetLocalFile starts, and reports its result only through
        /// StopGetLocalFile.
        /// </summary>
        private void ReadLocalFile()
        {
            try
            {
                string path = LocalDir() + this.m_strFileRequest;
                FileStream fs = new FileStream(path, FileMode.Open);
                if (m_onGetFile == null)
                {
                    Debug.LogError("OBRecordLoadTask ReadLocalFile m_onGetFile is null");
                    StopGetLocalFile(true);
                }
                else
                {
                    int ret = m_onGetFile(fs);
                    if (ret > 0)
                    {
                        // Worked example: if the callback reports that chunk 4 is the last one,
                        // the total becomes 5, and after the index advances to 5, Update computes
                        // 100 percent.
                        m_recInfo.m_iTotalFiles = m_iCurrentFileIdx + 1;
                        Stop();
                        m_bFinish = true;
                    }
                    StopGetLocalFile(ret >= 0);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("OBRecordLoadTask ReadLocalFile " + ex.Message);
                StopGetLocalFile(false);
            }
        }

        /// <summary>
        /// Returns 1 when the chunk was consumed, 0 when a background read is running or was just
        /// started, and -1 when the file is missing or loading failed, which lets UpdateLoad fall
        /// back to a download.
        /// </summary>
        private int GetLocalFile(string strFile)
        {
            // While the previous loading thread still runs, it reports "pending" instead of
            // starting a second read.
            if (m_bMultiThread && m_ThreadLoading != null && m_ThreadLoading.ThreadState == System.Threading.ThreadState.Running)
            {
                return 0;
            }
            string path = LocalDir() + strFile;
            bool bExist = File.Exists(path);
            if (!bExist)
            {
                OBRecordSystem.GetInstance().RecordError = eRecordError.eRecordError_GetLocalFile;
                return -1;
            }
            try
            {
                if (m_onGetFile != null)
                {
                    if (m_bMultiThread)
                    {
                        if (m_ThreadLoading != null)
                        {
                            m_ThreadLoading.Abort();
                        }
                        // The thread reads the path again from m_strFileRequest, which UpdateLoad
                        // set before this call.
                        m_ThreadLoading = new System.Threading.Thread(new System.Threading.ThreadStart(ReadLocalFile));
                        m_bGetting = true;
                        m_ThreadLoading.Start();
                        return 0;
                    }
                    FileStream fs = new FileStream(path, FileMode.Open);
                    int ret = m_onGetFile(fs);
                    if (ret > 0)
                    {
                        m_recInfo.m_iTotalFiles = m_iCurrentFileIdx + 1;
                        Stop();
                        m_bFinish = true;
                    }
                    if (ret < 0)
                    {
                        OBRecordSystem.GetInstance().RecordError = eRecordError.eRecordError_LoadFile;
                    }
                    this.m_bGetRes = ret >= 0;
                    return m_bGetRes ? 1 : -1;
                }
                // Without a callback, the chunk only counts as present and is skipped.
                return 1;
            }
            catch (Exception ex)
            {
                Debug.LogError("OBRecordLoadTask GetLocalFile " + ex.Message);
            }
            OBRecordSystem.GetInstance().RecordError = eRecordError.eRecordError_LoadFile;
            return -1;
        }

        /// <summary>
        /// Starts an asynchronous GET for the chunk from the record's base URL, with 30-second
        /// timeouts. It returns false only if the request could not be started; later failures
        /// arrive through StopGetRemoteFile.
        /// </summary>
        private bool GetRemoteFile(string strUrlFile)
        {
            try
            {
                string url = m_recInfo.m_strUrl + strUrlFile;
                HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                req.Timeout = 30000;
                req.ReadWriteTimeout = 30000;
                // The request is passed as async state so that the callback can finish the
                // response.
                IAsyncResult ar = req.BeginGetResponse(new AsyncCallback(GetRemoteFileResponseCallback), req);
                if (ar == null)
                {
                    return false;
                }
                m_bGetting = true;
                return true;
            }
            catch (WebException e)
            {
                Debug.LogError("OBRecordLoadTask GetRemoteFile e.Message:" + e.Message + " e.status:" + e.Status);
                return false;
            }
            catch (Exception e)
            {
                Debug.LogError("OBRecordLoadTask GetRemoteFile e.source:" + e.Source + " e.message" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. A non-OK status or an exception ends the attempt as a
        /// failure, which may leave room for a retry.
        /// </summary>
        private void GetRemoteFileResponseCallback(IAsyncResult ar)
        {
            WebReqState wr = null;
            try
            {
                HttpWebRequest req = ar.AsyncState as HttpWebRequest;
                if (req == null)
                {
                    Debug.LogError("GetRemoteFileResponseCallback:req == null");
                    StopGetRemoteFile(false);
                    return;
                }
                HttpWebResponse res = req.EndGetResponse(ar) as HttpWebResponse;
                if (res.StatusCode != HttpStatusCode.OK)
                {
                    Debug.LogError("GetRemoteFileResponseCallback:" + req.RequestUri + ";Timeout=" + req.Timeout);
                    res.Close();
                    StopGetRemoteFile(false);
                    return;
                }
                string pathSave = LocalDir() + this.m_strFileRequest;
                Debug.Log("GetRemoteFileResponseCallback pathSave:" + pathSave);
                wr = new WebReqState(pathSave);
                wr.WebResponse = res;
                Stream responseStream = res.GetResponseStream();
                wr.OrginalStream = responseStream;
                // The body is copied into the cache file in reads of up to 524288 bytes, chained
                // through ReadDataCallback.
                responseStream.BeginRead(wr.Buffer, 0, 524288, new AsyncCallback(ReadDataCallback), wr);
            }
            catch (WebException e)
            {
                Debug.LogError("ResponseCallback e.Message:" + e.Message + " e.status:" + e.Status);
                DiscardPartialFile(wr);
                StopGetRemoteFile(false);
            }
            catch (Exception e)
            {
                Debug.LogError("ResponseCallback e.source:" + e.Source + " e.message" + e.Message);
                DiscardPartialFile(wr);
                StopGetRemoteFile(false);
            }
        }



        /// <summary>
        /// Each call writes what arrived and queues the next read. A read of 0 bytes means the body
        /// is complete, so the streams are closed before success is reported.
        /// </summary>
        private void ReadDataCallback(IAsyncResult ar)
        {
            WebReqState state = ar.AsyncState as WebReqState;
            try
            {
                int ret = state.OrginalStream.EndRead(ar);
                if (ret > 0)
                {
                    state.fs.Write(state.Buffer, 0, ret);
                    state.OrginalStream.BeginRead(state.Buffer, 0, 524288, new AsyncCallback(ReadDataCallback), state);
                }
                else
                {
                    state.fs.Close();
                    state.OrginalStream.Close();
                    state.WebResponse.Close();

                    Debug.Log(state.fs.Name + ":: record save success");
                    // Success does not advance the chunk index, so the next Update finds the saved
                    // file and loads it locally.
                    StopGetRemoteFile(true);
                }
            }
            catch (WebException e)
            {
                Debug.LogError("ReadDataCallback e.Message:" + e.Message + " e.status:" + e.Status);
                DiscardPartialFile(state);
                StopGetRemoteFile(false);
            }
            catch (Exception e)
            {
                Debug.LogError("ReadDataCallback e.source:" + e.Source + " e.message" + e.Message);
                DiscardPartialFile(state);
                StopGetRemoteFile(false);
            }
        }

        /// <summary>
        /// After a failed download the partly written chunk is closed and deleted, so a retry
        /// downloads it again instead of reading it from the cache folder.
        /// </summary>
        private void DiscardPartialFile(WebReqState state)
        {
            if (state == null)
                return;
            try
            {
                if (state.fs != null)
                {
                    string path = state.fs.Name;
                    state.fs.Close();
                    File.Delete(path);
                }
                if (state.OrginalStream != null)
                    state.OrginalStream.Close();
                if (state.WebResponse != null)
                    state.WebResponse.Close();
            }
            catch (Exception ex)
            {
                Debug.LogError("OBRecordLoadTask DiscardPartialFile " + ex.Message);
            }
        }



        /// <summary>
        /// Completion path of a download. On failure, the retry budget decides whether the task
        /// stops or the same chunk is requested again on the next Update.
        /// </summary>
        private void StopGetRemoteFile(bool bRes)
        {
            if (m_bGetting == false)
            {
                Debug.LogError("OBRecordLoadTask StopGetRemoteFile m_bGetting is false");
            }
            m_bGetRes = bRes;
            if (!m_bGetRes)
            {
                // Worked example: with retry enabled and 3 tries, the failures count 3 down to 2,
                // then to 1, and at 0 retry is turned off and the task stops after the third
                // failure. With 0 tries and retry on, the budget is never reduced.
                if (m_bRetryGetFile && m_iRetryTimes > 0)
                {
                    m_iRetryTimes--;
                    if (m_iRetryTimes <= 0)
                    {
                        m_bRetryGetFile = false;
                    }
                }
                if (!m_bRetryGetFile)
                {
                    m_bStopGet = true;
                }
            }

            m_bGetting = false;
            if (!m_bGetRes)
            {
                // The error is recorded on every failed download, even one that will be retried.
                OBRecordSystem.GetInstance().RecordError = eRecordError.eRecordError_GetRemoteFile;
            }
        }

        /// <summary>
        /// Polls Update on the calling thread without downloading, and returns at the first missing
        /// chunk or at the end.
        /// </summary>
        public void LoadAllLocal()
        {
            while (true)
            {
                if (Update(false) != 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Busy-polls Update on the calling thread. While a download or a background read is
        /// pending, Update returns 0, so the loop keeps spinning until the callbacks finish.
        /// </summary>
        public void LoadAll()
        {
            while (true)
            {
                if (Update() != 0)
                {
                    break;
                }
            }
        }

        public bool IsStopGet()
        {
            return m_bStopGet;
        }

        /// <summary>
        /// One step of the state machine: it checks the preconditions, reports the final result
        /// once stopped, waits while busy, and otherwise tries the local chunk before the remote
        /// one.
        /// </summary>
        private int UpdateLoad(bool bRemoteLoad)
        {
            if (m_recInfo == null)
            {
                OBRecordSystem.GetInstance().RecordError = eRecordError.eRecordError_Unknown;
                return -1;
            }
            if (m_iCurrentFileIdx < 0)
            {
                OBRecordSystem.GetInstance().RecordError = eRecordError.eRecordError_Unknown;
                return -1;
            }
            if (m_bStopGet)
            {
                return m_bGetRes ? 1 : -1;
            }
            if (m_bGetting)
            {
                return 0;
            }
            m_strFileRequest = m_recInfo.RemoteName + "-" + m_iCurrentFileIdx.ToString();
            int nRet = GetLocalFile(m_strFileRequest);
            // A 0 from GetLocalFile means a read is in progress, so the index stays; only a
            // consumed chunk advances it.
            if (nRet >= 0)
            {
                if (nRet >= 1)
                {
                    m_iCurrentFileIdx++;
                }
                return 0;
            }
            // In local-only mode a missing chunk ends the task with -1 and leaves the error from
            // GetLocalFile in place.
            if (!bRemoteLoad)
            {
                return -1;
            }
            if (GetRemoteFile(m_strFileRequest))
            {
                return 0;
            }
            OBRecordSystem.GetInstance().RecordError = eRecordError.eRecordError_GetRemoteFile;
            return -1;
        }

        /// <summary>
        /// Wraps UpdateLoad and, whenever the chunk index moved during this call, stores the
        /// download progress on the record.
        /// </summary>
        public int Update(bool bRemoteLoad = true)
        {
            int idx = m_iCurrentFileIdx;
            int ret = UpdateLoad(bRemoteLoad);
            if (ret != 0 && m_recInfo != null)
            {
                // Any final result, whether success or failure, detaches the task from its record.
                m_recInfo.m_LoadTask = null;
            }
            if (ret >= 0 && idx != m_iCurrentFileIdx)
            {
                bool bNeedSave = false;
                if (m_recInfo.m_iTotalFiles > 0)
                {
                    // Worked example: with 8 chunks in total and the index now at 2, the progress
                    // is 100 * 2 / 8 = 25. It is saved only when it is higher than the stored
                    // value, so progress never goes back.
                    int iDownLoadp = 100 * m_iCurrentFileIdx / m_recInfo.m_iTotalFiles;
                    if (iDownLoadp > m_recInfo.m_iDownLoadProgress)
                    {
                        m_recInfo.m_iDownLoadProgress = iDownLoadp;
                        bNeedSave = true;
                    }
                }
                if (bNeedSave)
                {
                    OBRecordSystem.GetInstance().SaveRecordInfo(m_recInfo);
                }
            }
            return ret;
        }


    }


    /// <summary>
    /// One match between two sides, with the list of record chunks for its games.
    /// </summary>
    public class OBTourmentInfo
    {
        public enum eOBTourmentMod
        {
            eOBTourmentStep_BO1,
            eOBTourmentStep_BO3,
            eOBTourmentStep_BO5,
        }

        public string m_mode = "OB3";
        /// <summary>
        /// One score per side, indexed 0 and 1.
        /// </summary>
        public int[] m_Score = new int[2];
        public List<CRecordInfo> m_Records = new List<CRecordInfo>();

        /// <summary>
        /// Only the records are cleared; the mode and the scores keep their values.
        /// </summary>
        internal void Clear()
        {
            m_Records.Clear();
        }

        public void AddRecordInfoFromServer(CRecordInfo rinfo)
        {
            // Each record's m_idx is its position in the list, in arrival order.
            rinfo.m_idx = m_Records.Count;
            m_Records.Add(rinfo);
        }
    }

    /// <summary>
    /// One tournament stage, keyed by m_iTime and filled with matches once the server sends them.
    /// </summary>
    public class OBTourmentStep
    {
        public string m_strStep = string.Empty;
        public uint m_iTime;
        public bool m_bFinish = false;
        public List<OBTourmentInfo> m_TourmentInfoLst = new List<OBTourmentInfo>();
    }

    public class OBTourment : TSingleton<OBTourment>,IDisposable
    {
        public enum eOBTourmentType
        {
            eOBTourmentType_None = 0,
            eOBTourmentType_FPL = 50,
            eOBTourmentType_WCA = 51,
            eOBTourmentType_NEST = 52,
            eOBTourmentType_GOLD = 53,
        }

        public delegate void OnTourmentStepUpdate(List<OBTourmentStep> mTourmentSteps);
        public delegate void OnTourmentInfoUpdate(List<OBTourmentInfo> mTourmentSteps);
        public OnTourmentInfoUpdate m_onTourmentInfoUpdate;
        public OnTourmentStepUpdate m_onTourmentStepUpdate;
        public eOBTourmentType m_eType;
        /// <summary>
        /// Index into m_lstTourmentStep; -1, or any value out of range, means no current step.
        /// </summary>
        public int m_iCurStep = -1;
        public List<OBTourmentStep> m_lstTourmentStep = new List<OBTourmentStep>();

        public void Dispose()
        {
            m_lstTourmentStep.Clear();
        }


        public void OnTourmentStepChanged()
        {
            if (m_onTourmentStepUpdate != null)
            {
                m_onTourmentStepUpdate.Invoke(m_lstTourmentStep);
            }
        }

        /// <summary>
        /// Pushes the current step's matches into OBRecordSystem before notifying listeners, so
        /// listeners see the records already set. It does nothing without a current step.
        /// </summary>
        public void OnTourmentRecordsUpdate()
        {
            OBTourmentStep step = CurrentStep();
            if (step == null)
                return;

            OBRecordSystem.GetInstance().SetRecordsDataFromTourmentInfo(step.m_TourmentInfoLst);
            if (m_onTourmentInfoUpdate != null)
            {
                m_onTourmentInfoUpdate.Invoke(step.m_TourmentInfoLst);
            }
        }

        public void SetStep(uint iTime)
        {
            // Selects the step whose m_iTime matches; if none matches, the result is -1 and
            // CurrentStep returns null.
            m_iCurStep = m_lstTourmentStep.FindIndex((OBTourmentStep stepInfo) => { return stepInfo.m_iTime == iTime; });
        }

        public OBTourmentStep CurrentStep()
        {
            if (this.m_iCurStep < 0 || this.m_iCurStep >= m_lstTourmentStep.Count)
                return null;
            return m_lstTourmentStep[m_iCurStep];
        }

        /// <summary>
        /// Searches from the newest step back to the most recent finished one and requests its
        /// list, sending the step's list index.
        /// </summary>
        public void RequestLastTourmentList()
        {
            int iStep = m_lstTourmentStep.Count;
            if (iStep <= 0)
                return;
            for (int i = iStep - 1; i >= 0; i--)
            {
                if (m_lstTourmentStep[i].m_bFinish)
                {
                    NetManager.GetInstance().SendToServerRoomProtcal((short)eMessageOutSide.OUTSIDE_OBLIST_REQ, this.m_eType, i);
                    break;
                }
            }
        }

        /// <summary>
        /// Only finished steps are served: a cached list becomes the current step and is pushed at
        /// once, and an empty one is requested from the server by the step's time.
        /// </summary>
        public void RequestTourmentList(int iStep)
        {
            int iMaxStep = m_lstTourmentStep.Count;
            if (iStep < 0 || iStep >= iMaxStep)
                return;
            if (m_lstTourmentStep[iStep].m_bFinish)
            {
                if (m_lstTourmentStep[iStep].m_TourmentInfoLst.Count > 0)
                {
                    m_iCurStep = iStep;
                    OnTourmentRecordsUpdate();
                }
                else
                {
                    NetManager.GetInstance().SendToServerRoomProtcal((short)eMessageOutSide.OUTSIDE_OBLIST_REQ, this.m_eType, m_lstTourmentStep[iStep].m_iTime);
                }
            }
        }

        /// <summary>
        /// Cached steps are replayed to listeners; the server is asked only when no steps are
        /// loaded.
        /// </summary>
        public void RequestTourmentStepInfo(eOBTourmentType eType)
        {
            if (m_lstTourmentStep.Count > 0)
            {
                OnTourmentStepChanged();
                return;
            }
            NetManager.GetInstance().SendToServerRoomProtcal((short)eMessageOutSide.OUTSIDE_OBTOURNAMENT_REQ, eType);
        }

        public void Clear()
        {
            m_lstTourmentStep.Clear();
        }
    }
}
