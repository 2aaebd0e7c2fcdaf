/*
 * Collects the mode, name and password entered for a new room, checks the name and then the
 * password, and sends a create-room request whose payload order is mode, name, password.
 */
using xGameUtility;

using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class RoomCreator
    {
        public int RoomMode { get; private set; }
        public string RoomName { get; private set; }
        public string Password { get; private set; }
        public string DefaultRoomName { get { return string.Format("{0}{1}", TSingleton<UserData>.GetInstance().charName, UIStringHelper.GetUIStringInfo(543)); } }

        #region 生命周期
        public void Reset()
        {
            // Reset leaves the name empty, so a create request fails the name check until
            // SetRoomName is called; DefaultRoomName is not applied here.
            SetRoomMode(3);
            SetRoomName(string.Empty);
            SetPassword(string.Empty);
        }

        public void Dispose()
        {
        }
        #endregion

        #region 交互:ui->data
        public void SetRoomMode(int roomMode)
        {
            RoomMode = roomMode;
        }

        public void SetRoomName(string roomName)
        {
            RoomName = roomName;
        }

        public void SetPassword(string password)
        {
            Password = password;
        }

        public void RequestCreateRoom()
        {
            string errorInfo;
            var succ = RoomHelper.CheckRoomName(RoomName, out errorInfo);
            if(!succ)
            {
                // A null name or password fails with an empty error string, so the request is
                // dropped without any message.
                if (!string.IsNullOrEmpty(errorInfo))
                {
                    TSingleton<UILogicManager>.GetInstance().ShowUIMessage(errorInfo);
                }
                return;
            }

            var checkPassword = RoomHelper.CheckPasswordInput(Password, out errorInfo);
            if(!checkPassword)
            {
                if (!string.IsNullOrEmpty(errorInfo))
                {
                    TSingleton<UILogicManager>.GetInstance().ShowUIMessage(errorInfo);
                }
                return;
            }

            // RoomSystem.OnServerNotifyCreateRoomResult reads RoomMode and RoomName back from this
            // object when the reply arrives, so changing them before then changes the stored room
            // info.
            TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomProtocol.RoomProtocol_CreateRoom, new object[]
            {
                RoomMode,
                RoomName,
                Password
            });
        }
        #endregion
    }
}
