/*
 * Singleton hub for the custom room flow. It owns the current room, the normal and friend room
 * lists, the searcher and the creator, and builds each one on first access when needed. It turns
 * UI actions into room protocol messages for the server. Server replies come back through the
 * internal OnServerNotify methods. These fill the matching room list, route a search answer to a
 * password prompt or a direct join, or store a newly created room and switch the game state to the
 * custom room.
 */
using System;
using System.Collections.Generic;

using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.GameLogic.UILogic;

namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class RoomSystem : TSingleton<RoomSystem>, IDisposable
    {
        private CustomRoom mCurrentRoom;
        public CustomRoom CurrentRoom
        {
            get
            {
                // Created on first read, so CurrentRoom is never null; RoomHelper.PlayerIsRoomHost
                // relies on this.
                if(mCurrentRoom == null)
                {
                    mCurrentRoom = new CustomRoom();
                }

                return mCurrentRoom;
            }
        }

        private RoomListInfo mNormalRoomList = new RoomListInfo();
        public RoomListInfo NormalRoomList
        {
            get
            {
                if (mNormalRoomList == null)
                {
                    mNormalRoomList = new RoomListInfo();
                }

                return mNormalRoomList;
            }
        }

        private RoomListInfo mFriendRoomList = new RoomListInfo();
        public RoomListInfo FriendRoomList
        {
            get
            {
                if (mFriendRoomList == null)
                {
                    mFriendRoomList = new RoomListInfo();
                }

                return mFriendRoomList;
            }
        }

        private RoomSearcher mRoomSearcher = new RoomSearcher();
        public RoomSearcher RoomSearcher
        {
            get
            {
                if(mRoomSearcher ==null)
                {
                    mRoomSearcher = new RoomSearcher();
                }

                return mRoomSearcher;
            }
        }

        private RoomCreator mRoomCreator = new RoomCreator();
        public RoomCreator RoomCreator
        {
            get
            {
                if(mRoomCreator ==null)
                {
                    mRoomCreator = new RoomCreator();
                }

                return mRoomCreator;
            }
        }

        /// <summary>
        /// Sent with each refresh request. As an enum auto-property it starts at NormalRoom (0).
        /// The reply's own type value decides which list gets filled.
        /// </summary>
        public RoomDataDefine.SearchRoomType RefreshRoomType
        {
            get;
            set;
        }

        #region 生命周期
        public void Dispose()
        {
        }
        #endregion

        #region 交互:ui->data
        public void RequestRefreshRoomList()
        {
            TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomProtocol.RoomProtocol_RefreshRoomList, new object[]
            {
                RefreshRoomType
            });
        }

        public void RequestRunningRoomList()
        {
            // Sends the same protocol and payload as RequestRefreshRoomList.
            TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomProtocol.RoomProtocol_RefreshRoomList, new object[]
            {
                RefreshRoomType
            });
        }

        /// <summary>
        /// 请求加入房间
        /// </summary>
        public void RequestJoinRoom(int roomId, string password)
        {
            // Null becomes empty so that the check below, which fails null without a message,
            // accepts a room with no password.
            if(password == null)
            {
                password = string.Empty;
            }

            var checkOk = _CheckPassword(password);
            if(checkOk)
            {
                // Uses the same five-element layout as the verified join, with false, 0 and false
                // in the verification slots.
                TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomProtocol.RoomProtocol_JoinRoom, new object[]
                {
                    roomId,
                    false,
                    0,
                    false,
                    password                    
                });
            }
        }

        /// <summary>
        /// 请求加入带有验证信息的房间
        /// </summary>
        public void RequestJoinRoomWithVerification(int roomId, RoomDataDefine.RoomVerifyInfo verifyInfo, string password)
        {
            if(password == null)
            {
                password = string.Empty;
            }

            var checkOk = _CheckPassword(password);
            if(checkOk)
            {
                TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomProtocol.RoomProtocol_JoinRoom, new object[]
                {
                    roomId,
                    true,
                    verifyInfo.roomMode,
                    verifyInfo.hasPassword,
                    password
                });
            }   
        }

        /// <summary>
        /// Passwords over 20 characters are rejected before anything is sent, and the error message
        /// is shown when there is one.
        /// </summary>
        private bool _CheckPassword(string password)
        {
            string errorStr;
            var ok = RoomHelper.CheckPasswordInput(password, out errorStr);
            if (!ok && !string.IsNullOrEmpty(errorStr))
            {
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(errorStr);
            }
            return ok;
        }
        #endregion

        #region 交互:data->ui
        internal void OnServerNotifyUpdateRoomList(RoomDataDefine.SearchRoomType searchRoomType, List<RoomInfo> roomList)
        {
            if(roomList == null)
            {
                return;
            }

            // Type values other than these two are ignored. RoomTypeNormal and RoomTypeFriend
            // equal these members and so match.
            if (searchRoomType == RoomDataDefine.SearchRoomType.NormalRoom)
            {
                mNormalRoomList.UpdateRoomList(roomList);
            }
            else if (searchRoomType == RoomDataDefine.SearchRoomType.FriendRoom)
            {
                mFriendRoomList.UpdateRoomList(roomList);
            }
        }

        internal void OnServerNotifySearchRoomResult(int roomID, bool needPassword)
        {
            if (needPassword)
            {
                RoomSearcher.OnServerNotifyNeedPassword(roomID);
            }
            else
            {
                // A room without a password is joined at once with an empty password. For a room
                // with one, the searcher notifies its listeners, but only in the room list state.
                RequestJoinRoom(roomID, string.Empty);
            }
        }

        internal void OnServerNotifyCreateRoomResult(int roomId, byte OBMode)
        {
            //创建房间成功
            RoomInfo roomInfo = new RoomInfo();
            roomInfo.RoomID = roomId;
            roomInfo.HostID = TSingleton<UserData>.GetInstance().charId;
            // Mode and name come from RoomCreator as it stands when the reply arrives. The host is
            // the local character, so NativePlayerIsRoomHost returns true afterwards.
            // NeedPassword, player counts and RefreshTime keep their defaults.
            roomInfo.RoomMode = RoomCreator.RoomMode;
            roomInfo.RoomName = RoomCreator.RoomName;
            roomInfo.OBMode = OBMode;
            TSingleton<RoomSystem>.GetInstance().CurrentRoom.SetRoomInfo(roomInfo, null);

            // The room info is set before the state change, so the custom room state begins with
            // it in place.
            TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_CustomRoom);
        }
        #endregion
    }
}
