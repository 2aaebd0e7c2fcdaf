/*
 * Builds the weekly task award request. Init copies the first argument, which must be a boxed int,
 * into taskID, and Write sends it as a single int.
 */
using System;
using selneRo.RemoteScript;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class GetEverydayTaskWeekAwardSend:ISender
    {
        private int taskID;
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(this.taskID);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this,e);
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
            // A null or empty array makes Init return false and leaves taskID unchanged.
            if (datas == null || datas.Length < 1)
                return false;
            this.taskID = (int)datas[0];
            return true;
        }
    }
}
