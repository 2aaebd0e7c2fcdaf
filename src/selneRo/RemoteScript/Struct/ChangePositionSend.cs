using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.RemoteScript.Struct
{
    class ChangePositionSend : AutoISender<ChangePositionSend>, ISender
    {
        int  mDestTeamID;
        int mDestPosition;


        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte((byte)this.mDestTeamID);

                int destPos =  RoomHelper.ConvertToServerRoomPositon(this.mDestPosition);
                send.WriteByte((byte)destPos);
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
            if (datas == null || datas.Length < 2)
                return false;
            this.mDestTeamID = (int)datas[0];
            this.mDestPosition = (int)datas[1];
            return true;
        }
    }
}
