/*
 * Collects Unity log messages for the GM console. Init registers HandleLog as the application log
 * callback once. Each message is stored as a LogParam with a running ID, and onListChanged is
 * raised after every change to logList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace selneRo.GameLogic.GM
{
    public class GMLogMgr : IDisposable
    {
        private bool mIsInit;

        /// <summary>
        /// IDs keep counting across ClearLog, so after clearing, new entries continue from the last
        /// ID instead of restarting at 0.
        /// </summary>
        private int mCurIndex = -1;
        private UnityAction mOnListChangedCallback;
        private List<GMDefine.LogParam> mLogList = new List<GMDefine.LogParam>();

        public GMLogMgr() { }

        public event UnityAction onListChanged
        {
            add { mOnListChangedCallback = (UnityAction)Delegate.Combine(mOnListChangedCallback, value); }
            remove { if (mOnListChangedCallback != null)mOnListChangedCallback = (UnityAction)Delegate.Remove(mOnListChangedCallback, value); }
        }

        public List<GMDefine.LogParam> logList
        {
            get { return mLogList; }
        }

        public void Init()
        {
            if (mIsInit) return;
            Application.RegisterLogCallback(HandleLog);
            mIsInit = true;
        }

        public void ClearLog()
        {
            mLogList.Clear();
            OnNotifyListChanged();
        }

        private void HandleLog(string logString, string stackTrace, LogType type)
        {
            mCurIndex++;
            GMDefine.LogParam param = new GMDefine.LogParam();
            param.ID = mCurIndex;
            param.log = logString;
            param.type = type;
            UpdateList(param);
        }

        private void UpdateList(GMDefine.LogParam log)
        {
            mLogList.Add(log);
            OnNotifyListChanged();
        }

        private void OnNotifyListChanged()
        {
            if (mOnListChangedCallback != null)
            {
                mOnListChangedCallback.Invoke();
            }
        }

        public void Dispose()
        {
            // Passing null removes the log callback. mIsInit stays true, so calling Init again
            // afterwards does not register the callback back.
            Application.RegisterLogCallback(null);
            mLogList.Clear();
            mOnListChangedCallback = null;
        }
    }
}
