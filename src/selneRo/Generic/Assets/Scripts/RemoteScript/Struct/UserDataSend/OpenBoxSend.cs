/*
 * Sends one box instance id. Init takes it from the first argument, and Write emits it as a single
 * int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class OpenBoxSend : AutoISender<OpenBoxSend>,ISender
    {
        int boxInstanceId;

        public OpenBoxSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {            	
                send.WriteInt(boxInstanceId);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }

            return true;
        }
        public bool Init(object[] datas)
        {
            // A null or empty array is rejected before indexing, so boxInstanceId keeps its
            // earlier value, or 0 on a new instance.
            if(datas == null || datas.Length < 1)
                return false;
            
            boxInstanceId = (int)datas[0];

            return true;
        }
        public bool ShouldSend(object[] datas)
        {
            return true;
        }
    }
}
