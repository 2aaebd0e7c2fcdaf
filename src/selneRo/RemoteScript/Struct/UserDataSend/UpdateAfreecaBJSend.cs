/*
 * Sends one name string. Init takes it from the first argument with an as-cast, and Write emits it
 * with WriteBString.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class UpdateAfreecaBJSend : ISender
    {
        string bjName;

        public UpdateAfreecaBJSend() : base()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteBString(bjName);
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
            if (datas == null || datas.Length < 1)
                return false;

            // A non-string entry becomes null rather than throwing, and Init still returns true.
            bjName = datas[0] as string;

            return true;
        }
    }
}
