/*
 * Requests the chip store with one version int, which Init stores from its first argument and
 * Write sends.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.UserDataSend
{
    class ReqChipStoreSend : ISender
    {
        /// <summary>
        /// Holds 0 until a successful Init.
        /// </summary>
        private int mVersion;
        public ReqChipStoreSend()
        {
        }


        public bool Write(BaseStructSend send)
        {
            try
            {
                send.WriteInt(mVersion);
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
            // Null or empty arrays are rejected, and a non-int first entry throws
            // InvalidCastException out of Init.
            if (datas == null || datas.Length < 1)
                return false;

            mVersion = (int)datas[0];

            return true;
        }
    }
}
