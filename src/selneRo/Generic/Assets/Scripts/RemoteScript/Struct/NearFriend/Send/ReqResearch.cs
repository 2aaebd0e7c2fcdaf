/*
 * Sends a request carrying two int coordinates, longitude then latitude. Init stores them and
 * Write serializes them in that order.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearFriend.Send
{
    class ReqResearch:AutoISender<ReqResearch>
    {
        /// <summary>
        /// These change only when Init succeeds. After a failed Init they keep their previous
        /// values.
        /// </summary>
        int longitude;
        int latitude;

        /// <summary>
        /// 拼包
        /// </summary>
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(longitude);
                send.WriteInt(latitude);
            }
            catch (System.Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this, ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 传入数据
        /// </summary>
        public bool Init(object[] datas)
        {
            // Returns false for a null or short array without touching the fields. The null test
            // runs first, so Length is never read on null.
            if(datas==null||datas.Length<2)
            {
                return false;
            }
            longitude = (int)datas[0];
            latitude = (int)datas[1];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
