using System;
using System.Collections.Generic;
using UnityEngine.Events;
using xGameUtility;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.GameHallLogic.Chip
{
    /// <summary>
    /// 碎片系统: how many chips of each kind the player owns, and the chip exchange stores the
    /// server offers.
    /// </summary>
    public class ChipSystem : IDisposable
    {
        private Dictionary<ChipType, int> mChipCountDict = new Dictionary<ChipType, int>();
        private List<ChipStoreInfo> mChipStoreList = new List<ChipStoreInfo>();

        /// <summary>
        /// Raised with the kind of chip whose count changed.
        /// </summary>
        public event UnityAction<ChipType> onChipCountChanged;

        /// <summary>
        /// Raised with the server's answer to an exchange, 0 for success.
        /// </summary>
        public event UnityAction<int> onExchangeResult;

        public int GetChipCount(ChipType type)
        {
            int count;
            mChipCountDict.TryGetValue(type, out count);
            return count;
        }

        internal void UpdateChipCount(ChipType type, int count)
        {
            int last;
            if (mChipCountDict.TryGetValue(type, out last) && last == count)
            {
                return;
            }
            mChipCountDict[type] = count;
            if (onChipCountChanged != null)
            {
                onChipCountChanged(type);
            }
        }

        /// <summary>
        /// The stores whose time span holds the server time now; an empty begin or end leaves that
        /// side open.
        /// </summary>
        public List<ChipStoreInfo> validChipStoreList
        {
            get
            {
                List<ChipStoreInfo> list = new List<ChipStoreInfo>();
                DateTime now = ServerTime.CurServerTime;
                for (int i = 0; i < mChipStoreList.Count; i++)
                {
                    ChipStoreInfo info = mChipStoreList[i];
                    DateTime time;
                    if (DateTime.TryParse(info.strBeginTime, out time) && DateTime.Compare(time, now) > 0)
                    {
                        continue;
                    }
                    if (DateTime.TryParse(info.strEndTime, out time) && DateTime.Compare(time, now) <= 0)
                    {
                        continue;
                    }
                    list.Add(info);
                }
                return list;
            }
        }

        /// <summary>
        /// A store replaces the one held with the same key.
        /// </summary>
        internal void ServerNotifyChipStore(List<ChipStoreInfo> list)
        {
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                ChipStoreInfo info = list[i];
                int index = mChipStoreList.FindIndex(x => x.key == info.key);
                if (index >= 0)
                {
                    mChipStoreList[index] = info;
                }
                else
                {
                    mChipStoreList.Add(info);
                }
            }
        }

        internal void ServerNotifyExchangeResult(int result)
        {
            if (onExchangeResult != null)
            {
                onExchangeResult(result);
            }
        }

        /// <summary>
        /// After a server refresh the stores held are dropped and asked for again; the cached
        /// version lets the server send only newer ones.
        /// </summary>
        public void ReInit()
        {
            mChipStoreList.Clear();
            int version = TSingleton<ServerConfigFileManager>.GetInstance().chipStoreFileMgr.maxVersion;
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.UPDATE_CHIP_STORE, new object[] { version });
        }

        public void Dispose()
        {
            mChipCountDict.Clear();
            mChipStoreList.Clear();
        }
    }
}
