/*
 * Sends two setting bytes, the 30-frame limit flag and a quality level. Init takes them from the
 * first two arguments, and Write sends them in that order.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqUserSettingSend : ISender
    {
        byte mIsLimit30Frame;
        byte mQuality;
        public ReqUserSettingSend()
        {
        }

        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteByte(mIsLimit30Frame);
                send.WriteByte(mQuality);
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
            // Only null is checked. An array with fewer than two entries throws
            // IndexOutOfRangeException, and each entry must be a boxed byte.
            if (datas == null)
                return false;

            mIsLimit30Frame = (byte) datas[0];
            mQuality = (byte) datas[1];

            return true;
        }
    }
}
