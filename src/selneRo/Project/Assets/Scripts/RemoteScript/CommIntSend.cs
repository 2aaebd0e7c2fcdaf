/*
 * Sends one int. Init keeps datas[0], which must be a boxed int or the cast throws; ShouldSend
 * always agrees; and Write appends the value, logging and returning false if the write throws.
 */
using System;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    class CommIntSend : ISender
    {
        int _d;
        public CommIntSend() { }
        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(_d);
            }
            catch (System.Exception ex)
            {
                ConnectProtocoolHelper.WriteError(this,ex);
                return false;
            }
            return true;
        }

        public bool ShouldSend(object[] datas) { return true; }

        public bool Init(object[] datas) 
        {
            if (datas == null || datas.Length < 1) return false;

            _d = (int)datas[0];
            return true;
        }
    }
}
