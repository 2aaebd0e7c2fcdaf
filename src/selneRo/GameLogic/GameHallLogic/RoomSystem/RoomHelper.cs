/*
 * Static helpers for room logic: player capacity by room mode, checks on room name and password
 * that return a UI error string, conversion between client seat indices and server position codes,
 * the friends who can be invited, and host checks against the current room.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using xGameUtility;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.GameLogic.UILogic;
using OnlineStatus = selneRo.Project.Assets.Scripts.DataManager.Friend.FriendStatus;

namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class RoomHelper
    {
        public static int GetRoomMaxPlayerNum(int roomMode)
        {
            int maxPlayerNum = 0;
            // Mode 4 is fixed at 6. Other modes give twice the mode capped at 10, so mode 3 gives
            // 6, mode 5 gives 10 and mode 7 gives min(14, 10) = 10.
            if (roomMode == 4)
                maxPlayerNum = 6;
            else
                maxPlayerNum = Math.Min(2 * roomMode, 10);

            return maxPlayerNum;
        }

        #region 异常处理
        public static bool CheckPasswordInput(string input, out string errorStr)
        {
            errorStr = string.Empty;
            // Null fails with an empty error string, so callers show no message. An empty password
            // passes.
            if (input == null)
            {
                return false;
            }

            if (input.Length > 20)
            {
                errorStr = UIStringHelper.GetUIStringInfo(544);
                return false;
            }

            return true;
        }

        public static bool CheckRoomName(string roomName, out string errorStr)
        {
            errorStr = string.Empty;
            // Null is rejected before the empty check with no error text, so only an empty string
            // reaches the message below.
            if (roomName == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(roomName))
            {
                errorStr = UIStringHelper.GetUIStringInfo(545);
                return false;
            }

            if (roomName.Length > 30)
            {
                errorStr = UIStringHelper.GetUIStringInfo(546);
                return false;
            }

            return true;
        }
        #endregion

        #region PLAYER POSITION
        public static int ConvertToClientRoomPositon(int serverPostion)
        {
            // Client seats 0 to 4 map to server codes 1, 2, 4, 6 and 5 and back, so a round trip
            // keeps seats 0 to 4. A positive code outside these, such as 3, falls through to seat
            // 0.
            if(serverPostion <= 0)
            {
                return 0;
            }

            int result = 0;
            switch(serverPostion)
            {
                case 0x01:
                    result = 0;
                    break;
                case 0x02:
                    result = 1;
                    break;
                case 0x04:
                    result = 2;
                    break;
                case 0x06:
                    result = 3;
                    break;
                case 0x05:
                    result = 4;
                    break;
            }

            return result;
        }

        public static int ConvertToServerRoomPositon(int clientPostion)
        {
            if (clientPostion < 0)
            {
                return 0;
            }

            // A client seat of 5 or more keeps this default of 1, the same code as seat 0, while a
            // negative seat returns 0.
            int result = 1;
            switch(clientPostion)
            {
                case 0:
                    result = 0x01;
                    break;
                case 1:
                    result = 0x02;
                    break;
                case 2:
                    result = 0x04;
                    break;
                case 3:
                    result = 0x06;
                    break;
                case 4:
                    result = 0x05;
                    break;
            }

            return result;
        }
        #endregion

        public static List<FriendData> GetCanInviteFriendList()
        {
            var canInviteList = new List<FriendData>();
            var totalList = FriendSystem.Instance.FriendList;
            for(int i = 0; i < totalList.Count; i++)
            {
                // Only friends whose status is online are kept. The result is a new list, so
                // changing it leaves the friend system's list as it is.
                if(totalList[i].CurrentStatus == OnlineStatus.E_Online)
                {
                    canInviteList.Add(totalList[i]);
                }
            }

            return canInviteList;
        }

        public static bool NativePlayerIsRoomHost()
        {
            return PlayerIsRoomHost(TSingleton<UserData>.GetInstance().charId);
        }

        public static bool PlayerIsRoomHost(int playerId)
        {
            // CurrentRoom is created on first access, so only RoomInfo can be null here; without
            // room info, nobody counts as host.
            if(TSingleton<RoomSystem>.GetInstance().CurrentRoom.RoomInfo != null &&
                TSingleton<RoomSystem>.GetInstance().CurrentRoom.RoomInfo.HostID == playerId)
            {
                return true;
            }

            return false;
        }
    }
}
