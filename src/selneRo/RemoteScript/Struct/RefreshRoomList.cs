/*
 * Requests and receives room search results. RefreshRoomListSend writes the SearchRoomType from
 * its first Init argument as one byte. RefreshRoomListRev reads a type byte and a short-prefixed
 * list of room summaries, and stamps each room with Time.time. Its Invoke hands the list to
 * RoomSystem and then clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using static selneRo.GameLogic.GameHallLogic.RoomSystem.RoomDataDefine;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 服务器返回查找到的房间列表
    /// </summary>
    class RefreshRoomListRev : AutoIReceriver<RefreshRoomListRev>, IReceriver
    {
        private SearchRoomType mRoomType;
        /// <summary>
        /// This list is reused between messages, and both Read and Invoke clear it.
        /// </summary>
        private List<RoomInfo> mRoomList = new List<RoomInfo>();

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                mRoomList.Clear();
                int roomType = mRev.ReadByte();
                mRoomType = (SearchRoomType)roomType;

                int mListCount = mRev.ReadShort();
                for (int i = 0; i < mListCount; ++i)
                {
                    RoomInfo roomInfo = new RoomInfo();
                    roomInfo.RoomID = mRev.ReadInt();
                    roomInfo.RoomName = mRev.ReadBString();
                    roomInfo.RoomMode = mRev.ReadByte();
                    roomInfo.OBMode = mRev.ReadByte();
                    // The password flag is true only for a byte equal to 1.
                    roomInfo.NeedPassword = mRev.ReadByte() == 1;
                    roomInfo.CurrentPlayerNum = mRev.ReadByte();
                    roomInfo.CurrentOBNum = mRev.ReadByte();
                    // Every room in one message gets the same local time, Unity's seconds since
                    // startup, rather than a value from the server.
                    roomInfo.RefreshTime = Time.time;
                    mRoomList.Add(roomInfo);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            TSingleton<RoomSystem>.GetInstance().OnServerNotifyUpdateRoomList(mRoomType, mRoomList);
            // This clears the same List instance RoomSystem just received. Code that needs the
            // rooms later must copy them during the call.
            mRoomList.Clear();
        }

        public bool ShouldInvoke() { return true; }
    }

    /// <summary>
    /// 请求服务器刷新房间列表
    /// </summary>
    class RefreshRoomListSend : AutoISender<RefreshRoomListSend>, ISender
    {
        private SearchRoomType mSearchRoomType;

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                int roomType = (int)mSearchRoomType;
                // The enum goes out as a single byte, so values above 255 lose their high bits.
                send.WriteByte((byte)roomType);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            if ((datas == null) || datas.Length < 1)
                return false;
            this.mSearchRoomType = (SearchRoomType)datas[0];

            return true;
        }
    }
}
