/*
 * Sends a name change request. Init stores the first argument as the new name, and Write writes it
 * as a fixed string field of length 32. Because of the as cast, a non-string argument becomes
 * null. A write failure is reported and makes Write return false.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataSend
{
    class UserNameChangeSend : AutoISender<UserNameChangeSend>, ISender
    {

        private string strName;

        public UserNameChangeSend()
        {

        }

        public Boolean Write(BaseStructSend send)
        {
            try
            {
                send.WriteFixedString(strName, 32);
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
            strName = datas[0] as string;
            return true;
        }

        public bool ShouldSend(object[] datas) { return true; }
    }
}
