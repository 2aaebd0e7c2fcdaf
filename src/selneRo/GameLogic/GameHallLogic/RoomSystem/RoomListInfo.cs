/*
 * Keeps one room list and tells registered callbacks when it is replaced. Each read of RoomList
 * first drops rooms whose RefreshTime is more than 360 seconds behind Time.time.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class RoomListInfo
    {
        private const float LIMIT_TIME = 360;
        private UnityAction mListUpdated;
        private List<RoomInfo> mRoomList = new List<RoomInfo>();
        public List<RoomInfo> RoomList
        {
            get
            {
                _FilterTimeoutRoom();

                return mRoomList;
            }
        }

        #region 生命周期
        public void Dispose()
        {
        }
        #endregion

        #region 事件
        public void AddListener(UnityAction onListUpdated)
        {
            mListUpdated += onListUpdated;
            // Invokes the whole delegate, so every listener already added is called again, not
            // only the new one.
            _NotifyListUpdate();
        }

        public void RemoveListener(UnityAction onListUpdated)
        {
            mListUpdated -= onListUpdated;
        }
        #endregion

        #region 交互
        internal void UpdateRoomList(List<RoomInfo> roomList)
        {
            if (roomList == null)
            {
                return;
            }

            // A null input keeps the old list and sends no notice, while an empty input clears it.
            // Elements are copied in, so later edits to the caller's list do not show here.
            mRoomList.Clear();
            for(int i = 0; i < roomList.Count; i++)
            {
                mRoomList.Add(roomList[i]);
            }

            _NotifyListUpdate();
        }
        #endregion

        private void _NotifyListUpdate()
        {
            var listUpdated = mListUpdated;
            if (listUpdated != null)
            {
                listUpdated();
            }

        }

        private void _FilterTimeoutRoom()
        {
            if(mRoomList != null)
            {
                // Walks backwards so that removing an entry does not skip the next one. Example:
                // RefreshTime 10 at Time.time 371 is 361 seconds old and is removed. These
                // removals raise no update notice.
                for (int i = mRoomList.Count - 1; i >= 0; i--)
                {
                    if (Time.time - mRoomList[i].RefreshTime > LIMIT_TIME)
                    {
                        mRoomList.Remove(mRoomList[i]);
                    }
                }
            }
        }
    }
}
