using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.RemoteScript.Struct.Corps.CorpsSend
{
    class ModifyCorpsInfoSend : ISender
    {
        int mCorpsIconId;
        string mDesc;
        byte mType;
        int mMinHonor;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(this.mCorpsIconId);
                send.WriteBString(this.mDesc);
                send.WriteByte(this.mType);
                send.WriteInt(this.mMinHonor);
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
            if (datas == null || datas.Length < 4)
                return false;
            this.mCorpsIconId = (int)datas[0];
            this.mDesc = (string)datas[1];
            this.mType = (byte)datas[2];
            this.mMinHonor = (int)datas[3];
            return true;
        }
    }
}
