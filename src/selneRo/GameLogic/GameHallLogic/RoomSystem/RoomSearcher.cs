/*
 * Sends room search requests by id and passes the server's need-password answer on to registered
 * listeners. RoomSystem.OnServerNotifySearchRoomResult calls OnServerNotifyNeedPassword when the
 * room has a password, and joins directly otherwise.
 */
using xGameUtility;

using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameStates;

namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class RoomSearcher
    {
        public int CurrentSearchRoomID { get; private set; }

        #region RequestPassword
        public delegate void RequirePassword();
        /// <summary>
        /// Combined delegate of all listeners; null when none are registered.
        /// </summary>
        private RequirePassword mRequirePassword;
        #endregion

        #region 交互:ui->data
        public void SearchRoom(int roomID)
        {
            TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomProtocol.RoomProtocol_SearchRoom, new object[]
            {
                roomID
            });
        }

        public void SearchRoomAsOB(int roomID)
        {
            // Sends the same protocol and payload as SearchRoom.
            TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomProtocol.RoomProtocol_SearchRoom, new object[]
            {
                roomID
            });
        }

        public void AddRequirePasswordListener(RequirePassword listener)
        {
            // Null listeners are ignored, so adding or removing null does nothing.
            if(listener == null)
            {
                return;
            }

            mRequirePassword += listener;
        }

        public void RemoveRequirePasswordListener(RequirePassword listener)
        {
            if(listener == null)
            {
                return;
            }

            mRequirePassword -= listener;
        }
      
        #endregion

        #region 交互:data->ui
        internal void OnServerNotifyNeedPassword(int roomID)
        {
            // Outside the room list state the answer is dropped and CurrentSearchRoomID keeps its
            // old value.
            if (TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_RoomList)
            {
                // Stored before listeners run, so they can read which room needs the password.
                CurrentSearchRoomID = roomID;
                _NotifyServerRequirePassword();
            }
        }
        #endregion

        private void _NotifyServerRequirePassword()
        {
            var requirePassword = mRequirePassword;
            if (requirePassword != null)
            {
                requirePassword();
            }
        }

        #region 生命周期
        public void Dispose()
        {
        }
        #endregion
    }
}
