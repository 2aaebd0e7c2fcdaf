/*
 * Sends one int, maxVersion, taken from the first Init argument. Write depends on Init having
 * stored that value first.
 */
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.PackageAward
{
    using System;

    internal class RequestActivityConfigSend : ISender
    {
        private int maxVersion;

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(this.maxVersion);
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.WriteError(this, exception);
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
            // A null or empty array returns false and leaves maxVersion unchanged.
            if ((datas == null) || (datas.Length < 1))
            {
                return false;
            }
            // The first entry must be a boxed int for this unboxing cast.
            this.maxVersion = (int) datas[0];
            return true;
        }
    }
}
