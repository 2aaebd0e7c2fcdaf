using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.RemoteScript.Struct.Corps.CorpsSend
{
    class FindCorpsLeagueRankInfoSend : ISender
    {
        int matchId;
        int begin;
        int end;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(this.matchId);
                send.WriteInt(this.begin);
                send.WriteInt(this.end);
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
            this.matchId = (int)datas[0];
            this.begin = (int)datas[1];
            this.end = (int)datas[2];
            return true;
        }
    }
}
