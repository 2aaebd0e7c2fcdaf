/*
 * Sends a request that carries two int coordinates, longitude then latitude. Init copies them into
 * the stored location. Write serializes them in that order and reports any failure through
 * ConnectProtocoolHelper.WriteError.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.NearFriend.Send
{
    class ReqJoinToGprs:AutoISender<ReqJoinToGprs>
    {
        private NearFriendData.GprsLocation _GprsLocation;

        /// <summary>
        /// 拼包
        /// </summary>
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(_GprsLocation.longitude);
                send.WriteInt(_GprsLocation.latitude);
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
            // A null or short array returns false before any field changes. The null test comes
            // first, so Length is never read on null.
            if(datas==null||datas.Length<2)
            {
                return false;
            }
            // Both elements must be boxed ints, or the unboxing cast throws out of Init.
            _GprsLocation.longitude = (int)datas[0];
            _GprsLocation.latitude = (int)datas[1];
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
