using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.RemoteScript.Struct.Corps.CorpsSend
{
    class ModifyMemberStatusSend : ISender
    {
        int charId;
        short serverId;
        byte modifyType;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(this.charId);
                send.WriteShort(this.serverId);
                send.WriteByte(this.modifyType);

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
            this.charId = (int)datas[0];
            this.serverId = (short)datas[1];
            this.modifyType = (byte)datas[2];
            return true;
        }
    }
}
