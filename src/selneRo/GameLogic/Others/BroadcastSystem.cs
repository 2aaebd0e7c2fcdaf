/*
 * Keeps two first-in-first-out message queues on a singleton, one for general broadcasts and one
 * for PVP. Internal Save methods fill them, and readers check the Has method before calling Get.
 * Dispose empties both queues.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace selneRo.GameLogic.Others
{
    public class BroadcastSystem : xGameUtility.TSingleton<BroadcastSystem>,IDisposable
    {
        private Queue<string> _msgList = new Queue<string>();

        private Queue<string> _msgPVPList = new Queue<string>();


        public bool HasMessage()
        {
            return _msgList.Count > 0;
        }

        public string GetMessage()
        {
            // Queue.Dequeue throws on an empty queue, so call HasMessage first.
            return _msgList.Dequeue();
        }

        internal void SaveMessage(string msg)
        {
            _msgList.Enqueue(msg);
        }

        public bool HasPVPMessage()
        {
            return _msgPVPList.Count > 0;
        }

        public string GetPVPMessage()
        {
            // Same rule as the general queue: check HasPVPMessage before dequeuing.
            return _msgPVPList.Dequeue();
        }

        internal void SavePVPMessage(string msg)
        {
            _msgPVPList.Enqueue(msg);
        }

        public void Dispose()
        {
            _msgList.Clear();
            _msgPVPList.Clear();
        }
    }
}
