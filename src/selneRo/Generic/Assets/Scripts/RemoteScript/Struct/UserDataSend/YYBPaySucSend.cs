/*
 * Sends a payment success notice carrying one order id string, written with WriteBString. Init
 * stores the first argument through an as cast, so a non-string becomes null. A write failure is
 * reported and returns false.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;


namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class YYBPaySucSend : AutoISender<YYBPaySucSend>, ISender
    {
        private string _ordId;


        public YYBPaySucSend()
        {

        }


        public Boolean Write(BaseStructSend send)
        {

            try
            {
                send.WriteBString(_ordId);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
                return false;
            }
            return true;
        }


        public bool Init(params object[] datas)
        {
            _ordId = datas[0] as string;
            return true;
        }

        public bool ShouldSend(object[] datas) { return true; }
    }
}
