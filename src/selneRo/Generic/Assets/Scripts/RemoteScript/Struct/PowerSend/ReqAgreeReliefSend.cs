/*
 * Sends a single int sign chosen by the caller through Init, and Write emits it as the whole body.
 * Any write exception is reported through ConnectProtocoolHelper.WriteError and turns into a false
 * return.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.UILogic;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.PowerSend
{
    class ReqAgreeReliefSend : ISender
    {
        private int sign = 0;

        public ReqAgreeReliefSend()
        { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(sign);
            }
            catch (System.Exception e)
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
            // A null or empty argument array fails Init and leaves sign at its previous value,
            // which is 0 on a fresh instance. Only datas[0] is used, and it must be a boxed int.
            if (null == datas || datas.Length < 1)
            {
                return false;
            }

            sign = (int)datas[0];

            return true;
        }
    }
}
