using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.RemoteScript.Struct.Corps.CorpsSend
{
    class ReqPublishLeagueCorpsSend : ISender
    {
        int leagueId;
        int costType;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(this.leagueId);
                send.WriteInt(this.costType);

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
            this.leagueId = (int)datas[0];
            this.costType = (int)datas[1];
            return true;
        }
    }
}
