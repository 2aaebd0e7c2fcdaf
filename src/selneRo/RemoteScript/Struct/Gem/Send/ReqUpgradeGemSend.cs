/*
 * Sends a gem upgrade request whose body is the single int instance id given to Init. Write
 * failures are reported through WriteError and turn into a false return.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.Gem.Send
{
    class ReqUpgradeGemSend : ISender
    {
        private int gemInsId = 0;

        public ReqUpgradeGemSend()
        { }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(gemInsId);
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
            if (null == datas || datas.Length < 1)
            {
                return false;
            }

            // The first element must be a boxed int; any elements after it are ignored.
            gemInsId = (int)datas[0];
            return true;
        }
    }
}
