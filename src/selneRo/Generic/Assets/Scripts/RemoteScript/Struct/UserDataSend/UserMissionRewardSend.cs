/*
 * Sends a mission reward request: Init takes the mission id from the first argument, and Write
 * puts it on the wire as one int.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class UserMissionRewardSend : AutoISender<UserMissionRewardSend>, ISender
    {
        private int missionId;
        public UserMissionRewardSend() { }
        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            send.WriteInt(missionId);
            return true;
        }

        public bool Init(params object[] datas)
        {
            // Null or empty arguments make Init return false.
            if(datas == null || datas.Length < 1)
            {
                return false;
            }
            // Unboxing needs an exact boxed int; a boxed long or short throws
            // InvalidCastException.
            missionId = (int)datas[0];
            return true;
        }


        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
