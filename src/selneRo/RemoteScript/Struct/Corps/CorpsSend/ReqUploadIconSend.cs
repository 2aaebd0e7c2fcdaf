using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.RemoteScript.Struct.Corps.CorpsSend
{
    class ReqUploadIconSend : ISender
    {
        byte[] iconData;
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(0);
                if (iconData != null)
                {
                    send.WriteShort((short)iconData.Length);
                    send.WriteFixedData(iconData, iconData.Length);
                }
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
            if (datas == null || datas.Length < 1)
                return false;
            this.iconData = (byte[])datas[0];
            return true;
        }
    }
}
