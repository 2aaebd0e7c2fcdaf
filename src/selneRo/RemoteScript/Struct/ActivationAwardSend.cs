/*
 * Sends an activation code for exchange: Init stores the first argument as the code, and Write
 * puts it into the buffer as a BString.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct
{
    class ActivationAwardSend : AutoISender<ActivationAwardSend>, ISender
    {
        //void Exchange code
        private string activationCode;
        
        public ActivationAwardSend() { }


        public bool Write(BaseStructSend send)
        {
            try
            {
               
                send.WriteBString(activationCode);

            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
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
            // Null or empty arguments fail Init; a first element that is not a string becomes a
            // null code through the as cast instead of throwing.
            if (null == datas || datas.Length < 1)
            {
                return false;
            }

            activationCode = datas[0] as string;

            return true;
        }
    }
}
