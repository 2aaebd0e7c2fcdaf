using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.RemoteScript.Struct
{
    class CreateRoomSend : AutoISender<CreateRoomSend>, ISender
    {
        CombatPlayerNumberMode mRoomMode;
        string mRoomName;
        string mRoomPassword;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte((byte)this.mRoomMode);

                send.WriteBString(this.mRoomName);

                send.WriteBString(this.mRoomPassword);

            }
            catch (Exception exx)
            {
                ConnectProtocoolHelper.WriteError(this, exx);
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
            if (datas == null || datas.Length < 3)
                return false;
            this.mRoomMode = (CombatPlayerNumberMode)datas[0];
            this.mRoomName = (string)datas[1];
            this.mRoomPassword = (string)datas[2];

            return true;
        }
    }
}
