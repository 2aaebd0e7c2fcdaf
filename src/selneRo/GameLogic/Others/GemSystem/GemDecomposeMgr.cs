/*
 * Sends a gem decompose request for a list of instance IDs. When the server reports the result,
 * those instances are removed from the owned gems in GemSystem's item manager and onDecomposeOK
 * fires. The IDs are held between request and result, and each new request replaces them.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.Others.GemSystem
{
    public class GemDecomposeMgr : IDisposable
    {
        public GemDecomposeMgr()
        { }

        /// <summary>
        /// 符文分解成功回调
        /// </summary>
        public UnityAction onDecomposeOK;

        private List<int> _tempComposeList = new List<int>(); 

        internal void RaiseDecomposeOK()
        {
            if (onDecomposeOK != null)
            {
                onDecomposeOK.Invoke();
            }
        }

        /// <summary>
        /// The IDs are copied, so later changes to the caller's list do not affect what is removed
        /// when the result arrives.
        /// </summary>
        public void RequestDecompose(List<int> list)
        {
            _tempComposeList.Clear();
            _tempComposeList.AddRange(list);
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.GEM_DECOMPOSE, list.ToArray());
        }

        internal void OnServerNotifyDecomposeResult()
        {
            // IDs that are no longer owned are skipped. The callback fires before the stored IDs
            // are cleared.
            for (int i = 0; i < _tempComposeList.Count; i++)
            {
                GemInstanceItemInfo item = TSingleton<GemSystem>.GetInstance().itemMgr.GetInstanceItemInfo(_tempComposeList[i]);
                if (item != null)
                {
                    TSingleton<GemSystem>.GetInstance().itemMgr.RemoveInstanceItemInfo(item);
                }
            }
            RaiseDecomposeOK();
            _tempComposeList.Clear();
        }

        public void Dispose()
        {
            onDecomposeOK = null;
        }

    }
}
