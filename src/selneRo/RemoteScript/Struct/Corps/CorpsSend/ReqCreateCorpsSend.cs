using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
namespace selneRo.RemoteScript.Struct.Corps.CorpsSend
{
    class ReqCreateCorpsSend : ISender
    {
        int mCorpsIconId;
        string mName;
        string mDesc;
        byte mType;
        int mMinHonor;
        int mMoneyType;

        public bool Write(BaseStructSend send)
        {
            try
            {

                send.WriteInt(this.mCorpsIconId);
                send.WriteBString(this.mName);
                send.WriteBString(this.mDesc);
                send.WriteByte(this.mType);
                send.WriteInt(this.mMinHonor);
                send.WriteInt(this.mMoneyType);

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
            if (datas == null || datas.Length < 6)
                return false;
            this.mCorpsIconId = (int)datas[0];
            this.mName = (string)datas[1];
            this.mDesc = (string)datas[2];
            this.mType = (byte)datas[3];
            this.mMinHonor = (int)datas[4];
            this.mMoneyType = (int)datas[5];
            return true;
        }
    }
}
