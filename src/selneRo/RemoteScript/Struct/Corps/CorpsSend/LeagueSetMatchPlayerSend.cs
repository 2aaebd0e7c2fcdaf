using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.RemoteScript.Struct.Corps.CorpsSend
{
    class LeagueSetMatchPlayerSend : ISender
    {
        int matchId;
        byte isMatch;
        int charId;
        short serverId;
        int free;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(this.matchId);
                send.WriteByte(this.isMatch);
                send.WriteInt(this.charId);
                send.WriteShort(this.serverId);
                send.WriteInt(this.free);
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
            if (datas == null || datas.Length < 5)
                return false;
            this.matchId = (int)datas[0];
            this.isMatch = (byte)datas[1];
            this.charId = (int)datas[2];
            this.serverId = (short)datas[3];
            this.free = (int)datas[4];
            return true;
        }
    }
}
